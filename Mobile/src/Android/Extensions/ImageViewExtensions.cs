/*
 * Releases the bitmap an image view shows, before the view gets a new one or goes away.
 */
using Android.Graphics.Drawables;
using Android.Widget;

namespace Mobile.Android.Extensions
{
    static class ImageViewExtensions
    {
        internal static void DisposeBitmapDrawable(this ImageView imageView)
        {
            var drawable = imageView.Drawable as BitmapDrawable;

            if (drawable != null && drawable.Bitmap != null)
            {
                // The view lets go of the bitmap first, so it never draws a recycled one.
                imageView.SetImageBitmap(null);
                drawable.Bitmap.Recycle();
                drawable.Bitmap.Dispose();
            }
        }
    }
}
