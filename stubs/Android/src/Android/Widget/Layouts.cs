// Stand-in for the Android host: layouts and media widgets. Layouts only hold their children; the
// video view plays its video with a media player, as Android's does (see Android.Media.MediaPlayer:
// it keeps the playing state and position, and plays no picture or sound).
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

        public void SetAnchorView(View view)
        {
        }
    }

    public class VideoView : View
    {
        private readonly Media.MediaPlayer player = new Media.MediaPlayer();

        public VideoView(Context context) : base(context)
        {
        }

        /// <summary>
        /// The video last set, for the device program to show; null before one is.
        /// </summary>
        public Net.Uri VideoUri { get; private set; }

        public bool IsPlaying
        {
            get { return player.IsPlaying; }
        }

        public int CurrentPosition
        {
            get { return player.CurrentPosition; }
        }

        public int Duration
        {
            get { return player.Duration; }
        }

        public void SetMediaController(MediaController controller)
        {
        }

        /// <summary>
        /// Opens the video from its address: a file, or an HTTP server the player reads.
        /// </summary>
        public void SetVideoURI(Net.Uri uri)
        {
            VideoUri = uri;
            player.Reset();
            player.SetDataSource(uri.ToString());
            player.Prepare();
        }

        public void Start()
        {
            player.Start();
        }

        public void Pause()
        {
            player.Pause();
        }

        public void StopPlayback()
        {
            player.Stop();
        }
    }
}
