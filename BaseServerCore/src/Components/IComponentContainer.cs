/*
 * Gives access to six components: camera roll, inbox, favorites, tray, external storage and demo
 * client. StopComponents stops them all together.
 */
using SharedClasses.Components;
using SharedClasses.DependencyResolver;

namespace BaseServer.Core.Components
{
    public interface IComponentContainer : IDependencyService
    {
        ICameraroll Cameraroll { get; }
        IInbox Inbox { get; }
        IFavorites Favorites { get; }
        ITray Tray { get; }
		IExternalStorage ExternalStorage { get; }
		IDemoClient DemoClient { get; }

        void StopComponents();
    }
}
