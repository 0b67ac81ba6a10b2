/*
 * List item state: selection and focus flags, title and detail text, and read-only colours for
 * background and both texts.
 */
using Xamarin.Forms;

namespace MobileInterfaces
{
    public interface IBaseViewModel
    {
        bool Selected { get; set; }
        bool Focused { get; set; }
        Color BackgroundColor { get; }
        Color TitleTextColor { get; }
        Color DetailTextColor { get; }
        string Title { get; set; }
        string DetailText { get; set; }
    }
}
