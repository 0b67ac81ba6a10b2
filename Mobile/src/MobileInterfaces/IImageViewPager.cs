/*
 * Image pager that exposes only its index, readable and settable.
 */
namespace MobileInterfaces
{
    public interface IImageViewPager
    {
        int Index { get; set; }
    }
}
