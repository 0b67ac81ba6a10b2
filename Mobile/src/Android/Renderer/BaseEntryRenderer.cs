/*
 * Restyles the native Android text field behind a Forms Entry once the base renderer has created
 * it. It uses 16 dip text, left and right padding from IMetrics, vertical centering, a maximum
 * height from HeightRequest, the element's text and placeholder colors and a white background.
 */
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Util;
using Android.Views;
using Mobile.Controls.Entries;
using Xamarin.Forms;
using Mobile.MobileDependencyServices;
using SharedClasses;

namespace Mobile.Android.Renderer
{
	/// <summary>
	/// Creates a normal entry with the specified text size.
	/// </summary>
	/// <seealso cref="Xamarin.Forms.Platform.Android.ViewRenderer{TSource,TNativeView}"/>
	class BaseEntryRenderer : EntryRenderer
	{
		public BaseEntryRenderer()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			// Metrics are read before base.OnElementChanged; Control only exists after the base
			// call, so all styling comes after it.
			var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
			var defaultPadding = metrics.DefaultPadding;

			base.OnElementChanged(e);

			Control.SetTextSize(ComplexUnitType.Dip, 16);
			// The padding is truncated to whole pixels (e.g. 8.7 becomes 8) and applied only left
			// and right.
			Control.SetPadding((int)defaultPadding, 0, (int)defaultPadding, 0);
			Control.SetIncludeFontPadding(true);
			Control.Gravity = GravityFlags.CenterVertical;
			Control.SetMaxHeight((int)Element.HeightRequest);
			Control.SetTextColor(Element.TextColor.ToAndroid());
			Control.SetBackgroundColor(Color.White.ToAndroid());
			// The placeholder color is read from BaseEntry, so this renderer expects its element
			// to be a BaseEntry.
			Control.SetHintTextColor((Element as BaseEntry).PlaceholderTextColor.ToAndroid());}
    }
}
