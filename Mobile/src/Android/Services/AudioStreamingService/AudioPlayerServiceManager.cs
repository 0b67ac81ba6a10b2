/*
 * Hands out the app's one audio player, so a page opened again (e.g. from the player's
 * notification) shows the player that is playing.
 */
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;

namespace Mobile.Android.Services.AudioStreamingService
{
    class AudioPlayerServiceManager : IAudioPlayerServiceManager
    {
        static readonly object sync = new object();
        static AudioPlayer audioPlayer;

        public IAudioPlayer GetAudioPlayer()
        {
            lock (sync)
            {
                return audioPlayer ?? (audioPlayer = new AudioPlayer());
            }
        }
    }
}
