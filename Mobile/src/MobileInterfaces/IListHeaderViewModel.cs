/*
 * List header with a settable text and a loading flag.
 */
namespace MobileInterfaces
{
    public interface IListHeaderViewModel
    {
        string Text { get; set; }
        bool IsLoading { get; set; }
    }
}
