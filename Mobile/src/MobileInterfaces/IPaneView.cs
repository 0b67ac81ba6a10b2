/*
 * Pane with a read-only title and a settable content view.
 */
using Xamarin.Forms;

namespace MobileInterfaces
{
    public interface IPaneView
    {
        string Title { get; }
        View Content { get; set; }
    }
}
