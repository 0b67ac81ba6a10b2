/*
 * Provides a video media controller whose hiding can be switched off: while AllowHide is false,
 * hide requests are ignored and the controls stay on screen.
 */
using Android.Content;
using Android.Widget;

namespace Mobile.Android.Renderer.Video
{
    /// <summary>
    /// Grabbed this solution from https://forums.xamarin.com/comments/393690
    /// </summary>
    internal sealed class CustomMediaController : MediaController
    {
        /// <summary>
        /// Passing false leaves out the fast-forward and rewind buttons; hiding starts out allowed.
        /// </summary>
        public CustomMediaController(Context context) : base(context, false)
        {
            AllowHide = true;
        }

        public bool AllowHide { get; set; }

        public override void Hide()
        {
            if (AllowHide)
            {
                base.Hide();
            }
        }
    }
}
