// Stand-in for the Android host: layouts and media widgets. They only hold their children.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public void SetGravity(GravityFlags gravity)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class MediaController : FrameLayout
    {
        public MediaController(Context context, bool useFastForward) : base(context)
        {
        }

        public virtual void Hide()
        {
        }
    }

    public class VideoView : View
    {
        public VideoView(Context context) : base(context)
        {
        }
    }
}
