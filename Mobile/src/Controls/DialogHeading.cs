/*
 * Builds a vertical stack with no padding or spacing that holds up to two very large,
 * start-aligned labels: the title first, then the detail. Each label is added only when its text
 * is non-empty. Both text colors are derived from the primary color so they read on that
 * background.
 */
using SharedClasses;
using Mobile.MobileDependencyServices;
using Mobile.Extensions;
using Xamarin.Forms;
using Mobile.Styles;

namespace Mobile.Controls
{
    class DialogHeading : ContentView
    {
        /// <summary>
        /// Resolved once when the type is first used and shared by every heading.
        /// </summary>
        private static readonly IColors colors = DependencyResolver.Resolver.Resolve<IColors>();

        public DialogHeading(string title, string detail)
        {
            Content = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0
            };

            if (!string.IsNullOrEmpty (title))
			{
				(Content as StackLayout).Children.Add (new BaseLabel ()
				{
					FontSize = FontSizes.VeryLarge,
					TextColor = colors.PrimaryColor.TitleTextColorForThisBackground (),
					XAlign = TextAlignment.Start,
					YAlign = TextAlignment.Center,
                    Text = title
				});
				
			}

            // When the title is null or empty but a detail is given, the detail label is the
            // stack's only child.
            if (!string.IsNullOrEmpty(detail))
            {
                (Content as StackLayout).Children.Add(new BaseLabel()
                {
                    FontSize = FontSizes.VeryLarge,
                    TextColor = colors.PrimaryColor.DetailTextColorForThisBackground(),
                    XAlign = TextAlignment.Start,
                    YAlign = TextAlignment.Center,
                    Text = detail
                });
            }
        }
    }
}
