// Stand-in for the Android host: image widgets and the bitmap drawable they hold. An image view
// keeps the bitmap set on it.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        /// <summary>
        /// The bitmap last set, wrapped as Android does; null when none is.
        /// </summary>
        public Drawable Drawable { get; private set; }

        public void SetAdjustViewBounds(bool adjustViewBounds)
        {
        }

        public void SetImageBitmap(Bitmap bm)
        {
            Drawable = bm == null ? null : new BitmapDrawable(bm);
        }

        public void SetScaleType(ScaleType scaleType)
        {
        }

        public class ScaleType : Java.Lang.Object
        {
            private ScaleType()
            {
            }

            public static ScaleType CenterInside { get; } = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }
}
