/*
 * Base page that keeps the session, paints itself with the shared primary color and, when asked,
 * attaches the navigation bar menu during construction. Each time it appears, it clears its
 * padding if a navigation page holds it, and otherwise uses the padding metric for pages without a
 * navigation bar.
 */
namespace Mobile.Controls.Pages
{
    using Extensions;
    using Interfaces;
    using MobileDependencyServices;
    using SharedClasses;
    using System;
    using Xamarin.Forms;

    class BaseContentPage : ContentPage
    {
        /// <summary>
        /// Resolved once for the type and shared by every page built from it.
        /// </summary>
        private static readonly IColors colors = DependencyResolver.Resolver.Resolve<IColors>();

        internal object NativeView { get; set; }

        protected ISession Session { get; private set; }


        // hasLeftButton and isPageRequiresUserBeingLoggedIn are named by callers; nothing in the tree reads them.
        public BaseContentPage(ISession session, string title, bool showDropdownMenu = false, bool hasLeftButton = false, bool isPageRequiresUserBeingLoggedIn = true)
        {
            this.Session = session;
            this.BackgroundColor = colors.PrimaryColor;
            // A null or empty title leaves the inherited Title unchanged.
            if (!String.IsNullOrEmpty(title))
            {
                this.Title = title;
            }
            if(showDropdownMenu)
                DependencyResolver.Resolver.Resolve<INavigationBarController>()
                    .InitNavigationBarMenu(this, this.Session);
        }

        protected override void OnAppearing()
        {
            // Padding is set again on every appearance, before the base handler runs, so it
            // matches whatever container holds the page at that moment.
            if (this.ParentView<NavigationPage>() != null)
                this.Padding = 0;
            else
                this.Padding = DependencyResolver.Resolver.Resolve<IMetrics>().PageWithoutNavbarPadding;
            base.OnAppearing();
        }
    }
}
