/*
 * Controls the navigation bar of the main activity: colours it, shows or hides it per page, starts
 * the support action mode for a selection, and gives pages with a dropdown menu the menu entry
 * that opens the settings page.
 */
using System.Threading.Tasks;
using Mobile.Controls.Pages;
using Mobile.Extensions;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using SharedClasses.DependencyResolver;
using SharedClasses.Properties;
using Xamarin.Forms;
using ActionMode = Android.Support.V7.View.ActionMode;

namespace Mobile.Android.Controls
{
    class NavigationBarController : INavigationBarController
    {
        public async Task<IActionMode> StartActionModeAsync(SelectableCollection items)
        {
            var tcs = new TaskCompletionSource<ActionMode>();
            var activity = (MainActivity)Forms.Context;

            // The callback completes the task when the mode has been created.
            Resolver.Resolve<IUIThread>().Invoke(() =>
                activity.GetDelegate().StartSupportActionMode(new ActionModeCallback(items, tcs)));

            var mode = await tcs.Task;
            return new ActionModeInterface(mode);
        }

        public void SetNavigationBarVisibilityForPage(Page page, bool isVisible)
        {
            Resolver.Resolve<IUIThread>().Invoke(() => NavigationPage.SetHasNavigationBar(page, isVisible));
        }

        public void InitNavigationBarMenu(BaseContentPage page, ISession session)
        {
            // Secondary items are what Android shows in the bar's dropdown (overflow) menu.
            page.ToolbarItems.Add(new ToolbarItem
            {
                Text = TranslationGetter.Get("Settings"),
                Order = ToolbarItemOrder.Secondary,
                Command = new Command(async () =>
                {
                    var navigationPage = page.ParentView<BaseNavigationPage>();
                    if (navigationPage != null)
                        await navigationPage.ShowSettingsPageAsync(session);
                })
            });
        }

        public void InitNavigationBar(NavigationPage newPage)
        {
            var colors = Resolver.Resolve<IColors>();
            newPage.BarBackgroundColor = colors.SecondaryColor;
            newPage.BarTextColor = Color.White;
        }
    }
}
