/*
 * Contract for an audio player over a list of audio file view models, combining playback control,
 * property-change notification and disposal. InitAsync takes the session, the files and the
 * starting index, and returns the player.
 */
using BaseServer.Core.SAL;
using BaseServer.TransportObjects.FilesFolders;
using MobileInterfaces;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Mobile.Interfaces
{
    interface IAudioPlayer : IDisposable, IAudioPlayerControl, INotifyPropertyChanged
    {
        Task<IAudioPlayer> InitAsync(ISession session, ViewModels.FolderFileNodeViewModel[] audioFiles, int curIndex);

        Task PlayAsync(IStorageNode toPlay);

        void Stop();

        void Pause();

        int TrackCount { get; }

        FolderFileNode CurrentAudioTrack { get; }

        Task NextAsync();

        Task PreviousAsync();
    }
}
