// Stand-in for the Android host: the activity that hosts a Xamarin.Forms application. As the
// platform does when it displays a page, the page shown gets its Appearing, and the page it
// replaces its Disappearing: for a new main page, for a page pushed on or popped off a
// navigation page, and for the tab selected on a tabbed page. A page it displays is enabled on the
// platform, so that the alerts the page asks for are shown.
namespace Xamarin.Forms.Platform.Android
{
    using Activity = global::Android.App.Activity;

    public class FormsApplicationActivity : Activity
    {
        private Page shownPage;
        private readonly System.Collections.Generic.HashSet<NavigationPage> watched = new System.Collections.Generic.HashSet<NavigationPage>();
        private readonly System.Collections.Generic.HashSet<TabbedPage> watchedTabs = new System.Collections.Generic.HashSet<TabbedPage>();

        protected void LoadApplication(Application application)
        {
            Application.SetCurrentApplication(application);
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    Show(application.MainPage);
                }
            };
            Show(application.MainPage);
        }

        private void Show(Page page)
        {
            Page hidden;
            lock (this)
            {
                hidden = shownPage;
                shownPage = page;
            }
            if (hidden == page)
            {
                return;
            }
            if (hidden != null)
            {
                hidden.SendDisappearing();
            }
            if (page != null)
            {
                Watch(page);
                page.SendAppearing();
            }
        }

        /// <summary>
        /// Follows the navigation pages in the page shown, so pushed and popped pages get their
        /// Appearing and Disappearing too.
        /// </summary>
        private void Watch(Page page)
        {
            page.IsPlatformEnabled = true;
            foreach (var child in page.LogicalChildren)
            {
                if (child is Page childPage)
                {
                    Watch(childPage);
                }
            }
            if (page is TabbedPage tabbed && watchedTabs.Add(tabbed))
            {
                tabbed.PropertyChanging += (sender, e) =>
                {
                    if (e.PropertyName == nameof(TabbedPage.CurrentPage))
                    {
                        tabbed.CurrentPage?.SendDisappearing();
                    }
                };
                tabbed.CurrentPageChanged += (sender, e) => tabbed.CurrentPage?.SendAppearing();
            }
            if (page is NavigationPage navigation && watched.Add(navigation))
            {
                navigation.Pushed += (sender, e) =>
                {
                    var stack = navigation.Navigation.NavigationStack;
                    if (stack.Count > 1)
                    {
                        stack[stack.Count - 2].SendDisappearing();
                    }
                    Watch(e.Page);
                    e.Page.SendAppearing();
                };
                navigation.Popped += (sender, e) =>
                {
                    e.Page.SendDisappearing();
                    navigation.CurrentPage?.SendAppearing();
                };
            }
        }
    }
}
