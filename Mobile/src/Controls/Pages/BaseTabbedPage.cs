/*
 * Tabbed page whose only setup is using the shared primary color, resolved once for the type, as
 * its background.
 */
namespace Mobile.Controls.Pages
{
    using Extensions;
    using Interfaces;
    using MobileDependencyServices;
    using SharedClasses;
    using ViewModels;
    using Xamarin.Forms;

    class BaseTabbedPage : TabbedPage
    {
        private static readonly IColors colors = DependencyResolver.Resolver.Resolve<IColors>();

        public BaseTabbedPage()
        {
            this.BackgroundColor = colors.PrimaryColor;
        }
    }
}
