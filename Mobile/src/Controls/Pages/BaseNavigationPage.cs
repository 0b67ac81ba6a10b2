/*
 * Navigation container that takes the shared primary color and sets up its own bar. Its Show
 * methods each build a page, run that page's setup and then push it onto this stack. Setup always
 * comes before the push, so the page is ready when it is shown. Each task completes when its push
 * completes.
 */
namespace Mobile.Controls.Pages
{
    using Interfaces;
    using MobileDependencyServices;
    using SharedClasses;
    using System;
    using System.Threading.Tasks;
    using ViewModels;
    using Xamarin.Forms;

    class BaseNavigationPage : NavigationPage
    {
        public BaseNavigationPage(Page root) : base(root)
        {
            this.BackgroundColor = DependencyResolver.Resolver.Resolve<IColors>().PrimaryColor;
            DependencyResolver.Resolver.Resolve<INavigationBarController>().InitNavigationBar(this);
        }

        internal async Task ShowDebugLogPageAsync(ISession session)
        {
            var debugPage = new Mobile.Pages.DebugPage(session);

            await this.PushAsync(debugPage);
        }

        internal async Task ShowSettingsPageAsync(ISession session)
        {
            var settingsPage = new Mobile.Pages.SettingsPage(session);

            settingsPage.Init();

            await this.PushAsync(settingsPage);
        }

        internal async Task ShowProfilePageAsync(ISession session)
        {
            var page = new Mobile.Pages.ProfilePage(session);

            // Awaited so the profile page finishes its asynchronous setup before it is pushed.
            await page.InitAsync();

            await this.PushAsync(page);
        }

        internal async Task ShowCreateSharePageAsync(BaseViewModel nodeToShare)
        {
            // The share page gets the node's session and title when it is built and receives the
            // node's id through Init.
            var page = new Mobile.Pages.CreateSharePage(nodeToShare.Session, nodeToShare.Title);

            page.Init(nodeToShare.Id);

            await this.PushAsync(page);
        }
    }
}
