/*
 * Fills its parent with a colored background and centers one VideoView that matches its width and
 * wraps its height. On every size change the VideoView's minimum width is set to the new container
 * width.
 */
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Media;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using AColor = Android.Graphics.Color;

namespace Mobile.Android.Renderer.Video
{
    public sealed class CustomVideoView : LinearLayout
    {
        public CustomVideoView(Context context, Color backgroundColor) : base(context)
        {
            LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            this.SetBackgroundColor(backgroundColor.ToAndroid());

            VideoView = new VideoView(context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent)
            };

            this.SetGravity(GravityFlags.Center);
            AddView(VideoView);
        }

        /// <summary>
        /// Exposed so renderer code can control playback; it is set only in the constructor.
        /// </summary>
        internal VideoView VideoView { get; private set; }
                
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            // Keeps the video at least as wide as the container after rotation or resize, e.g. a
            // new width of 1080 px gives a minimum width of 1080.
            VideoView.SetMinimumWidth(w);
        }
    }
}
