/*
 * Receives an awaitable callback when a pane appears.
 */
using System.Threading.Tasks;
namespace Mobile.Views.Panes
{
    internal interface IOnPaneAppearingListener
    {
        Task OnPaneAppearingAsync();
    }
}
