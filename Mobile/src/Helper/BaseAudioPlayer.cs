/*
 * Holds playback flags and the list of audio files, and derives playing, stopped-or-paused and
 * skip state from them.
 */
namespace Mobile.Helper
{
    using Mobile.ViewModels;

    class BaseAudioPlayer
    {
        internal bool isStopped = true;

        internal bool isPaused = false;

        internal FolderFileNodeViewModel[] audioFiles;


        internal bool IsStoppedOrPaused => isPaused || isStopped;

        /// <summary>
        /// A null list makes this false, so skipping needs at least two files.
        /// </summary>
        internal bool CanSkip => audioFiles?.Length > 1;

        internal bool IsPlaying => !isStopped && !isPaused;
    }
}
