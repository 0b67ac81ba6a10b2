/*
 * Controls the navigation bar by starting action mode over a selectable collection, switching the
 * bar's visibility for each page, and setting up the bar and its menu.
 */
using SharedClasses.DependencyResolver;
using System.Threading.Tasks;
using Mobile.ViewModels;
using Mobile.Controls.Pages;
using Mobile.Interfaces;
using Xamarin.Forms;
namespace Mobile.MobileDependencyServices
{
    internal interface INavigationBarController: IDependencyService
    {
        Task<IActionMode> StartActionModeAsync(SelectableCollection items);
        void SetNavigationBarVisibilityForPage(Page page, bool isVisible);
        void InitNavigationBarMenu(BaseContentPage page, ISession session);
        void InitNavigationBar(NavigationPage newPage);
    }
}
