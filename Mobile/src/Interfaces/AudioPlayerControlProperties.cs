/*
 * Property-name strings for the audio player control's playing state, skipping and track text.
 * They serve code that names properties by string, such as change notifications.
 */
namespace Mobile.Interfaces
{
    static class AudioPlayerControlProperties
    {
        internal const string IsStoppedProperty = "IsStopped";
        internal const string IsPausedProperty = "IsPaused";
        internal const string IsPlayingProperty = "IsPlaying";
        internal const string IsStoppedOrPausedProperty = "IsStoppedOrPaused";
        internal const string CanSkipProperty = "CanSkip";
        internal const string TrackLabelProperty = "TrackLabel";
        internal const string TrackTitleProperty = "TrackTitle";
        internal const string PositionAndCompleteProperty = "PositionAndComplete";
    }
}
