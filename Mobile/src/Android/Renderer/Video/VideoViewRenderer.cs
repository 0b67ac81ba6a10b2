/*
 * Renders the video view control as a CustomVideoView: its video view plays the control's URL (a
 * file URL, or the loopback address that a file of another device is served at) with a
 * CustomMediaController. A tap runs the control's command, and the control's stop and pause
 * actions stop and pause the playback.
 */
using Mobile.Views;
using Xamarin.Forms.Platform.Android;

namespace Mobile.Android.Renderer.Video
{
    class VideoViewRenderer : ViewRenderer<VideoViewControl, CustomVideoView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<VideoViewControl> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
                return;

            if (Control == null)
            {
                SetNativeControl(new CustomVideoView(Context, e.NewElement.BackgroundColor));
                var mediaController = new CustomMediaController(Context);
                mediaController.SetAnchorView(Control.VideoView);
                Control.VideoView.SetMediaController(mediaController);
                Control.VideoView.Click += (sender, args) =>
                {
                    if (Element != null && Element.Command != null)
                        Element.Command.Execute(null);
                };
            }

            e.NewElement.StopAction = Control.VideoView.StopPlayback;
            e.NewElement.PauseAction = Control.VideoView.Pause;
            Control.VideoView.SetVideoURI(global::Android.Net.Uri.Parse(e.NewElement.Url));
            Control.VideoView.Start();
        }
    }
}
