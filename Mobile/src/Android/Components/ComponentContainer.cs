/*
 * The components this app ships, camera roll and favorites, each started once with the server's
 * database provider. Inbox, tray, external storage and the demo client are not part of the app and
 * stay null.
 */
using BaseServer.Core;
using BaseServer.Core.Components;
using Components.Cameraroll;
using Components.Favorites;
using SharedClasses.Components;

namespace Mobile.Android.Components
{
    class ComponentContainer : IComponentContainer
    {
        private readonly Component_Cameraroll cameraroll = new Component_Cameraroll();
        private readonly Component_Favorites favorites = new Component_Favorites();

        public ComponentContainer()
        {
            cameraroll.StartComponent(ServerSingleton.Instance.GetDBProvider);
            favorites.StartComponent(ServerSingleton.Instance.GetDBProvider);
        }

        public ICameraroll Cameraroll
        {
            get { return cameraroll; }
        }

        public IInbox Inbox
        {
            get { return null; }
        }

        public IFavorites Favorites
        {
            get { return favorites; }
        }

        public ITray Tray
        {
            get { return null; }
        }

        public IExternalStorage ExternalStorage
        {
            get { return null; }
        }

        public IDemoClient DemoClient
        {
            get { return null; }
        }

        public void StopComponents()
        {
            cameraroll.StopComponent();
            favorites.StopComponent();
        }
    }
}
