/*
 * Builds a full-screen layout that draws a background image behind a centered, scrollable column
 * which starts with a logo. Callers then append their own views below the logo. Init must run
 * before AddChild, because Init creates the column. The background image is loaded through the
 * session's resource loader and appears only when that callback assigns it.
 */
using Mobile.Helper;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using SharedClasses.DependencyResolver;
using Xamarin.Forms;

namespace Mobile.Controls
{
    internal class BackgroundLogoScrollView : AbsoluteLayout
    {
        private Image bgImage;
        private StackLayout contentLayout;

        public BackgroundLogoScrollView()
        {
        }

        internal void Init(ISession session)
        {
            bgImage = new Image { Aspect = Aspect.AspectFill };
            IMetrics metrics = Resolver.Resolve<IMetrics>();

            // The proportional rectangle (0, 0, 1, 1) with AbsoluteLayoutFlags.All stretches the
            // image over the whole layout. It is added before the scroll view so that it is drawn
            // underneath it.
            Children.Add(bgImage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            var logo = new LogoView();

            contentLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = metrics.DefaultPadding,
                WidthRequest = metrics.PreferredMasterPaneWidth,
                Spacing = metrics.DefaultSpacing,
                Children =
                {
                    logo
                }
            };

            Children.Add(new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = contentLayout
            }, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            // The image stays empty until the loader calls back with a source.
            session.ResourceLoader.GetResourceImageSource("background.jpg", (s) =>
            {
                bgImage.Source = s;
            });

            logo.Init(session);
        }

        /// <summary>
        /// Adds the view below the logo and any views added earlier. This throws if Init has not
        /// run yet, because contentLayout is still null.
        /// </summary>
        internal void AddChild(View child)
        {
            contentLayout.Children.Add(child);
        }
    }
}
