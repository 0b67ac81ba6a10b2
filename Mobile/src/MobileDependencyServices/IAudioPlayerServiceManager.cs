/*
 * Dependency service that hands out the platform audio player through GetAudioPlayer.
 */
using Mobile.Interfaces;
using SharedClasses.DependencyResolver;
namespace Mobile.MobileDependencyServices
{
    internal interface IAudioPlayerServiceManager: IDependencyService
    {
        IAudioPlayer GetAudioPlayer();
    }
}
