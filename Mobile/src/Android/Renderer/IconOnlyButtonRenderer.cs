/*
 * Renders a shared icon button as a native Android ImageButton filled with the app's accent
 * colour. A tap runs the element's command with a null parameter, and a long press shows the
 * element's text as a centred toast. The bitmap is loaded asynchronously when the element is
 * attached and again whenever its ImageSource changes, and it is applied only if the native
 * control still exists when loading finishes.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;
using AndroidWidget = Android.Widget;
using Mobile.Android.Controls;
using Android.Graphics;
using static SharedClasses.DependencyResolver.Resolver;
using Mobile.Android.Extensions;
using Mobile.MobileDependencyServices;
using System.Threading.Tasks;
using Android.Views;

namespace Mobile.Android.Renderer
{
    internal class IconOnlyButtonRenderer : ViewRenderer<IconOnlyButtonControl, AndroidWidget.ImageButton>, View.IOnClickListener, View.IOnLongClickListener
    {
        /// <summary>
        /// Resolved once, when the class is first used, so IColors must already be registered
        /// before any of these renderers is created.
        /// </summary>
        private static readonly IColors colors = Resolve<IColors>();

        public IconOnlyButtonRenderer()
        {
        }

        public bool OnLongClick(View v)
        {
            if (Element != null)
            {
                var toast = Resolve<IToast>();
                toast.ShowCenteredToast(Element.Text);
                // Returning true consumes the long press, so Android does not also deliver a
                // click.
                return true;
            }
            return false;
        }

        public void OnClick(View v)
        {
            if (Element != null && Element.Command != null)
            {
                Element.Command.Execute(null);
            }
        }

        protected async override void OnElementChanged(ElementChangedEventArgs<IconOnlyButtonControl> e)
        {
            base.OnElementChanged(e);

            // A new native ImageButton is built on every element change, including when one
            // element replaces another.
            var imageButton = new AndroidWidget.ImageButton(Context);
            imageButton.SetPadding(0, 0, 0, 0);
            imageButton.SetAdjustViewBounds(true);
            imageButton.SetBackgroundColor(colors.AccentColor.ToAndroid());
            imageButton.SetOnClickListener(this);
            imageButton.SetOnLongClickListener(this);
            SetNativeControl(imageButton);

            await SetImage();
        }

        private async Task SetImage()
        {
            if (Element != null && Element.ImageSource != null)
            {
                var bitmap = await ImageSourceHandler.GetBitmapAsync(Element.ImageSource, Context);

                // The bitmap load was awaited, so the control may be gone by now; in that case the
                // loaded bitmap is simply not shown.
                if (Control != null)
                {
                    // Runs on the drawable the control currently holds, before the new bitmap
                    // replaces it.
                    Control.DisposeBitmapDrawable();
                    Control.SetImageBitmap(bitmap);
                }
            }
        }

        protected async override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only an ImageSource change needs a native update, because Text is read at long-press
            // time and Command at tap time.
            if (e.PropertyName == nameof(IconOnlyButtonControl.ImageSource))
            {
                await SetImage();
            }
        }

    }
}
