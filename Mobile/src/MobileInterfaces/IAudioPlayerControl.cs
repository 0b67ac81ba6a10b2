/*
 * Read-only player state: playback flags, whether skipping is possible, and texts for the current
 * track and position.
 */
namespace MobileInterfaces
{
    public interface IAudioPlayerControl
    {
        bool IsStopped { get; }
        bool IsPaused { get; }
        bool IsPlaying { get; }
        bool IsStoppedOrPaused { get; }
        bool CanSkip { get; }
        string TrackLabel { get; }
        string TrackTitle { get; }
        string PositionAndComplete { get; }
    }
}
