using System.IO;
using BaseServer.Core;
using BaseServer.Core.Android.Helper;
using BaseServer.Core.Components;
using BaseServer.Core.SAL;
using BaseServer.Core.SAL.Helper;
using BaseServer.Core.TL.Helper;
using SharedClasses.Cache;
using SharedClasses.DependencyResolver;
using SharedClasses.ServerCommunication;

namespace Tests
{
    /// <summary>
    /// The services the app registers. The core's own implementations are registered as the
    /// app's ServiceRegistration does; the device properties and the component container are the
    /// Android app's (005), which is not in the build yet, so small equivalents stand here.
    /// </summary>
    public static class Device
    {
        public static void RegisterServices()
        {
            var cache = new CoreCache();
            Resolver.Register<ICoreCache>(() => cache);
            Resolver.Register<IServerCommunicator>(() => new ServerCommunicator());
            Resolver.Register<IRSACryptor>(() => new RSACryptor());
            Resolver.Register<IZip>(() => new Zip());
            Resolver.Register<IImageFileReader>(() => new ImageFileReader());
            var properties = new DeviceProperties();
            Resolver.Register<IDeviceProperties>(() => properties);
            Resolver.Register<IComponentContainer>(() => ComponentContainer.Instance);
        }

        private sealed class DeviceProperties : IDeviceProperties
        {
            public string Language => "en";

            public string ImageCachePath => Directory.CreateDirectory(Path.Combine(Android.App.Application.Context.CacheDir.Path, "images")).FullName;
        }

        private sealed class ComponentContainer : IComponentContainer
        {
            internal static readonly ComponentContainer Instance = new ComponentContainer();

            private ComponentContainer()
            {
                var cameraroll = new Components.Cameraroll.Component_Cameraroll();
                cameraroll.StartComponent(ServerSingleton.Instance.GetDBProvider);
                Cameraroll = cameraroll;
                var favorites = new Components.Favorites.Component_Favorites();
                favorites.StartComponent(ServerSingleton.Instance.GetDBProvider);
                Favorites = favorites;
            }

            public ICameraroll Cameraroll { get; }

            public IFavorites Favorites { get; }

            public IInbox Inbox => null;

            public ITray Tray => null;

            public IExternalStorage ExternalStorage => null;

            public IDemoClient DemoClient => null;

            public void StopComponents()
            {
            }
        }
    }
}
