/*
 * Plays a list of audio files with the host's media player. A file is played from its local path,
 * or from the streaming address the instance serves it at. While a track plays, the position is
 * reported every second and a notification leads back to the player; at the end of a track the
 * next one plays.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Support.V4.App;
using BaseServer.Core.SAL;
using BaseServer.TransportObjects.FilesFolders;
using Mobile.Helper;
using Mobile.Interfaces;
using Mobile.ViewModels;
using SharedClasses;
using SharedClasses.Properties;
using Application = Android.App.Application;

namespace Mobile.Android.Services.AudioStreamingService
{
    /// <summary>
    /// Playback state lives in isStopped and isPaused, and IsPlaying, IsStoppedOrPaused and
    /// PositionAndComplete are derived from them, so every change goes through NotifyStateChanged.
    /// InitAsync must run first, because it sets the session and track list that PlayAsync,
    /// SkipAsync and OnCompletion read. Those three all end in PlayAsync, which is serialized by
    /// playLock, so only one prepare runs at a time. SkipAsync and OnCompletion move curIndex,
    /// resolve the new node through the session, then hand it to PlayAsync. Dispose stops playback,
    /// releases the media player and frees the streaming URL helper.
    /// </summary>
    class AudioPlayer : IAudioPlayer
    {
        /// <summary>
        /// One MediaPlayer is reused for every track; PlayAsync resets it before giving it a new
        /// source.
        /// </summary>
        readonly MediaPlayer mediaPlayer = new MediaPlayer();
        /// <summary>
        /// A binary semaphore, so a second PlayAsync waits until the first has prepared, started
        /// and updated state; WaitAsync lets that waiting be awaited instead of blocking.
        /// </summary>
        readonly SemaphoreSlim playLock = new SemaphoreSlim(1, 1);
        ISession session;
        FolderFileNodeViewModel[] audioFiles;
        /// <summary>
        /// Index into audioFiles; SkipAsync's modulo and OnCompletion's bound check keep it within
        /// 0..TrackCount-1.
        /// </summary>
        int curIndex;
        FolderFileNode currentTrack;
        /// <summary>
        /// Created on the first PlayAsync that loads a source, reused for later tracks and disposed
        /// in Dispose.
        /// </summary>
        FolderFileNode2StreamableUrl streamableUrl;
        Timer positionTimer;
        /// <summary>
        /// Starts true, so a new player reports not playing and an empty position until the first
        /// PlayAsync.
        /// </summary>
        bool isStopped = true;
        bool isPaused;
        bool disposed;

        public AudioPlayer()
        {
            // Dispose removes this handler before it releases the player.
            mediaPlayer.Completion += OnCompletion;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A single flag change alters several derived properties, so all of them are raised
        /// together.
        /// </summary>
        void NotifyStateChanged()
        {
            NotifyPropertyChanged(nameof(IsStopped));
            NotifyPropertyChanged(nameof(IsPaused));
            NotifyPropertyChanged(nameof(IsPlaying));
            NotifyPropertyChanged(nameof(IsStoppedOrPaused));
            NotifyPropertyChanged(nameof(PositionAndComplete));
        }

        /// <summary>
        /// Only selects the track and does not play it; a curIndex outside audioFiles throws. When
        /// the session returns no node, currentTrack stays null and TrackTitle is empty.
        /// </summary>
        public async Task<IAudioPlayer> InitAsync(ISession session, FolderFileNodeViewModel[] audioFiles, int curIndex)
        {
            this.session = session;
            this.audioFiles = audioFiles;
            this.curIndex = curIndex;

            var node = await session.GetStorageAccessAsync(audioFiles[curIndex].Id);
            SetCurrentTrack(node == null ? null : node.ToFolderFileNode());
            NotifyPropertyChanged(nameof(CanSkip));
            return this;
        }

        public async Task PlayAsync(IStorageNode toPlay)
        {
            if (toPlay == null)
                return;

            // PlayAsync waits here to keep calls from interleaving.
            await playLock.WaitAsync();
            try
            {
                var node = toPlay.ToFolderFileNode();

                // The paused track goes on where it stopped.
                if (isPaused && currentTrack != null && currentTrack.Id == node.Id)
                {
                    mediaPlayer.Start();
                }
                else
                {
                    if (streamableUrl == null)
                        streamableUrl = new FolderFileNode2StreamableUrl(session);
                    streamableUrl.FileSource = toPlay;
                    string url = streamableUrl.Url;

                    // Reset returns the player to its idle state, which Android's MediaPlayer
                    // requires before SetDataSource accepts a new source.
                    mediaPlayer.Reset();
                    // Prepare blocks until the source is ready, which can take a while for a
                    // streamed URL, so it runs on a worker thread.
                    await Task.Run(() =>
                    {
                        mediaPlayer.SetDataSource(url);
                        mediaPlayer.Prepare();
                    });
                    mediaPlayer.Start();
                    // Set after Start, so on failure currentTrack still names the previous track.
                    SetCurrentTrack(node);
                }

                isStopped = false;
                isPaused = false;
                StartPositionTimer();
                ShowNotification();
                NotifyStateChanged();
            }
            catch (Exception ex)
            {
                Logging.LogError("Failed to play {0}: {1}", toPlay.Title, ex);
                Stop();
            }
            finally
            {
                // Released in finally so that a failed play does not block later calls.
                playLock.Release();
            }
        }

        public void Stop()
        {
            mediaPlayer.Stop();
            isStopped = true;
            isPaused = false;
            StopPositionTimer();
            // Same id that ShowNotification uses, so this removes the player's notification.
            NotificationManagerCompat.From(Application.Context).Cancel((int)NotificationIds.AudioStreaming);
            NotifyStateChanged();
        }

        public void Pause()
        {
            // Does nothing while stopped or already paused.
            if (!IsPlaying)
                return;

            mediaPlayer.Pause();
            isPaused = true;
            StopPositionTimer();
            NotifyStateChanged();
        }

        public int TrackCount
        {
            get { return audioFiles == null ? 0 : audioFiles.Length; }
        }

        public FolderFileNode CurrentAudioTrack
        {
            get { return currentTrack; }
        }

        public Task NextAsync()
        {
            return SkipAsync(1);
        }

        public Task PreviousAsync()
        {
            return SkipAsync(-1);
        }

        /// <summary>
        /// Moves through the list in a circle; the new track plays if the player was playing.
        /// </summary>
        async Task SkipAsync(int step)
        {
            if (TrackCount == 0)
                return;

            // Read before Stop, because Stop sets isStopped and IsPlaying then turns false.
            bool wasPlaying = IsPlaying;
            if (!isStopped)
                Stop();

            // Adding TrackCount keeps the dividend non-negative, because C#'s % keeps the sign.
            // With 3 tracks, index 0 and step -1 give (0-1+3)%3 = 2, and index 2 with step 1 gives
            // (2+1+3)%3 = 0.
            curIndex = (curIndex + step + TrackCount) % TrackCount;
            var node = await session.GetStorageAccessAsync(audioFiles[curIndex].Id);
            // When the node is missing, curIndex has already moved but currentTrack still shows
            // the old track and the player stays stopped.
            if (node == null)
                return;

            SetCurrentTrack(node.ToFolderFileNode());
            if (wasPlaying)
                await PlayAsync(node);
        }

        /// <summary>
        /// Unlike SkipAsync this does not wrap around: after the last track, or when the next node
        /// is missing, it stops. Clearing isPaused makes PlayAsync load the new source instead of
        /// resuming.
        /// </summary>
        async void OnCompletion(object sender, EventArgs e)
        {
            if (curIndex + 1 < TrackCount)
            {
                isStopped = true;
                isPaused = false;
                curIndex++;
                var node = await session.GetStorageAccessAsync(audioFiles[curIndex].Id);
                if (node != null)
                {
                    SetCurrentTrack(node.ToFolderFileNode());
                    await PlayAsync(node);
                    return;
                }
            }
            Stop();
        }

        void SetCurrentTrack(FolderFileNode node)
        {
            currentTrack = node;
            NotifyPropertyChanged(nameof(TrackTitle));
            NotifyPropertyChanged(nameof(TrackLabel));
            NotifyPropertyChanged(nameof(PositionAndComplete));
        }

        void StartPositionTimer()
        {
            // Stopping any previous timer first means only one timer ticks.
            StopPositionTimer();
            // First tick after 1000 ms, then every 1000 ms, on a thread-pool thread, so
            // PropertyChanged may be raised off the UI thread.
            positionTimer = new Timer(state => NotifyPropertyChanged(nameof(PositionAndComplete)), null, 1000, 1000);
        }

        void StopPositionTimer()
        {
            if (positionTimer != null)
            {
                positionTimer.Dispose();
                positionTimer = null;
            }
        }

        void ShowNotification()
        {
            var intent = new Intent(MainActivity.IntentActionShowAudioPlayer);
            var notification = new NotificationCompat.Builder(Application.Context)
                .SetContentTitle(TrackTitle)
                .SetContentText(TrackLabel)
                .SetOngoing(true)
                .SetContentIntent(PendingIntent.GetActivity(Application.Context, 0, intent, PendingIntentFlags.UpdateCurrent))
                .Build();
            NotificationManagerCompat.From(Application.Context).Notify((int)NotificationIds.AudioStreaming, notification);
        }

        public bool IsStopped
        {
            get { return isStopped; }
        }

        public bool IsPaused
        {
            get { return isPaused; }
        }

        public bool IsPlaying
        {
            get { return !isStopped && !isPaused; }
        }

        public bool IsStoppedOrPaused
        {
            get { return isStopped || isPaused; }
        }

        public bool CanSkip
        {
            get { return TrackCount > 1; }
        }

        public string TrackLabel
        {
            // Shown 1-based: curIndex 0 of 3 tracks gives "Track 1 of 3".
            get { return TrackCount == 0 ? string.Empty : string.Format(TranslationGetter.Get("Track {0} of {1}"), curIndex + 1, TrackCount); }
        }

        public string TrackTitle
        {
            get { return currentTrack == null ? string.Empty : currentTrack.Title; }
        }

        public string PositionAndComplete
        {
            get
            {
                if (isStopped)
                    return string.Empty;

                // The duration is negative when it is unknown, and then only the position is
                // shown.
                int duration = mediaPlayer.Duration;
                string position = FormatTime(mediaPlayer.CurrentPosition);
                return duration < 0 ? position : position + " / " + FormatTime(duration);
            }
        }

        static string FormatTime(int milliseconds)
        {
            var time = TimeSpan.FromMilliseconds(milliseconds);
            // 75 000 ms gives "1:15"; 3 723 000 ms is 1 h 2 min 3 s and gives "1:02:03".
            return time.TotalHours >= 1 ? time.ToString(@"h\:mm\:ss") : time.ToString(@"m\:ss");
        }

        public void Dispose()
        {
            // The flag makes a second Dispose a no-op; once released, the MediaPlayer cannot be
            // used again.
            if (!disposed)
            {
                disposed = true;
                Stop();
                mediaPlayer.Completion -= OnCompletion;
                mediaPlayer.Release();
                if (streamableUrl != null)
                {
                    streamableUrl.Dispose();
                    streamableUrl = null;
                }
            }
        }
    }
}
