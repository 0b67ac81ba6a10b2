/*
 * Base of the app's labels. Text defaults to the title colour for the app's primary background,
 * the page colour most labels are drawn on; labels on other backgrounds set their own colour.
 */
using Mobile.Extensions;
using Mobile.MobileDependencyServices;
using SharedClasses;
using Xamarin.Forms;

namespace Mobile.Controls
{
    internal class BaseLabel : Label
    {
        private static readonly IColors colors = DependencyResolver.Resolver.Resolve<IColors>();

        public BaseLabel()
        {
            TextColor = colors.PrimaryColor.TitleTextColorForThisBackground();
        }
    }
}
