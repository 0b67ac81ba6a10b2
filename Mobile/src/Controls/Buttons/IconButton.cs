/*
 * A themed button that starts with the accent background and then swaps between the accent and
 * secondary backgrounds whenever its enabled state changes. Its text colour, corner radius, height
 * and font size are fixed when it is built.
 */
using Mobile.Extensions;
using SharedClasses;
using Xamarin.Forms;
using Mobile.Styles;

namespace Mobile.Controls.Buttons
{
    class IconButton : Button, MobileInterfaces.IButton
    {
        static readonly MobileDependencyServices.IColors colors = DependencyResolver.Resolver.Resolve<MobileDependencyServices.IColors>();

        public IconButton ()
        {
            var metrics = DependencyResolver.Resolver.Resolve<MobileDependencyServices.IMetrics>();
            BackgroundColor = colors.AccentColor;
            // Text colour is worked out from the accent background only here. It is not
            // recalculated when OnPropertyChanged swaps to the secondary colour.
            TextColor = BackgroundColor.TitleTextColorForThisBackground();
            BorderRadius = metrics.ButtonBorderRadius;
            FontSize = FontSizes.Large;
            VerticalOptions=LayoutOptions.Center;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            BorderWidth = 0;
            HeightRequest = metrics.ButtonHeight;
        }

        protected override void OnPropertyChanged (string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only the IsEnabled property is handled. Every other property change just passes
            // through to the base class.
            if (propertyName == IsEnabledProperty.PropertyName)
            {
                if (IsEnabled)
                    BackgroundColor = colors.AccentColor;
                else
                    BackgroundColor = colors.SecondaryColor;
            }
        }

	    /// <summary>
	    /// The explicit implementation gives IButton callers read-only access to the same enabled
	    /// flag that drives the colour swap.
	    /// </summary>
	    bool MobileInterfaces.IButton.IsEnabled
	    {
	        get { return base.IsEnabled; }
	    }
	}
}
