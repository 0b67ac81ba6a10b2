/*
 * Centred, aspect-fit logo image with large vertical padding. Init loads logo.png through the
 * session's resource loader and assigns it to the image when the callback fires.
 */
using Mobile.MobileDependencyServices;
using Mobile.Interfaces;
using Mobile.ViewModels;
using SharedClasses;
using Xamarin.Forms;

namespace Mobile.Controls
{
    internal class LogoView : ContentView
    {
        public LogoView()
        {
            IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
            HorizontalOptions = LayoutOptions.Fill;
            VerticalOptions = LayoutOptions.Fill;
            Padding = new Thickness(0, metrics.LargeSpacing, 0, metrics.LargeSpacing);
            Image logo = new Image() { Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, BackgroundColor = Color.Transparent, Scale = 1 };

            Content = logo;
        }

        internal void Init(ISession session)
        {
            // Relies on Content still being the Image built in the constructor; otherwise the cast
            // yields null and the callback throws.
            session.ResourceLoader.GetResourceImageSource("logo.png", s => { (Content as Image).Source = s; });
        }
    }
}
