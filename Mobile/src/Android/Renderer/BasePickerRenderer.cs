/*
 * Styles the stock Xamarin.Forms picker on Android once, when it is first attached. It uses 16 dip
 * text, side padding from the shared metrics and vertical centring. A height cap comes from the
 * element's HeightRequest, the text colour is chosen to suit the element's background, and a
 * spinner arrow is drawn at the right end.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Mobile.Android.Helper;
using Mobile.Extensions;
using static SharedClasses.DependencyResolver.Resolver;
using Mobile.MobileDependencyServices;
using Mobile.Android.Controls;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Content.Res;
using AWV = Android.Views;
using AWG = Android.Widget;

namespace Mobile.Android.Renderer
{
    internal class BasePickerRenderer : PickerRenderer
    {
        public BasePickerRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            // Do not replace color and background. Otherwise it looks (very) different from DatePicker.
            if (e.OldElement == null)
            {
                // Styling happens only on first attach; when an element is later swapped in,
                // nothing here is reapplied.
                var metrics = Resolve<IMetrics>();
                Control.SetTextSize(ComplexUnitType.Dip, 16f);
                Control.SetPadding((int)metrics.DefaultPadding, 0, (int)metrics.DefaultPadding, 0);
                Control.SetIncludeFontPadding(true);
                Control.Gravity = AWV.GravityFlags.CenterVertical;
                // HeightRequest is cast with fractions dropped and used as a pixel limit, so for
                // example 40.7 becomes a 40 pixel cap.
                Control.SetMaxHeight((int)Element.HeightRequest);
                Control.SetTextColor(Element.BackgroundColor.TitleTextColorForThisBackground().ToAndroid());
                // The drawable goes in the third, right-hand slot; the zeros leave left, top and
                // bottom empty.
                Control.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.spinner_default, 0);
            }
        }
    }
}
