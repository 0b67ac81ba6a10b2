using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BaseServer.Core;
using BaseServer.Core.Android.Helper;
using BaseServer.Core.Components;
using BaseServer.Core.SAL;
using BaseServer.Core.SAL.Helper;
using BaseServer.Core.TL.Helper;
using SharedClasses.Cache;
using SharedClasses.DependencyResolver;
using SharedClasses.ServerCommunication;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Gives the host stand-in a data root of its own for the test run.
    /// </summary>
    internal static class TestDevice
    {
        internal static void Prepare()
        {
            if (Environment.GetEnvironmentVariable("ANDROID_DATA_ROOT") == null)
            {
                Environment.SetEnvironmentVariable("ANDROID_DATA_ROOT", Path.Combine(Path.GetTempPath(), "test-device-" + Guid.NewGuid().ToString("N")));
            }
        }

        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }

    [CollectionDefinition("Device")]
    public class DeviceCollection : ICollectionFixture<DeviceFixture>
    {
    }

    /// <summary>
    /// One device of the test run: the root server stand-in on a loopback port, and the services
    /// the app registers. The core's own implementations are registered as the app's
    /// ServiceRegistration does; the device properties and the component container are the Android
    /// app's (005), which is not in the build yet, so small equivalents stand here.
    /// </summary>
    public sealed class DeviceFixture : IDisposable
    {
        public DeviceFixture()
        {
            TestDevice.Prepare();
            Root = new RootServer.Server(TestDevice.FreePort(), Path.Combine(Path.GetTempPath(), "root-" + Guid.NewGuid().ToString("N") + ".db"));
            Root.Start();
            Environment.SetEnvironmentVariable("ROOT_SERVER_URL", Root.Prefix.TrimEnd('/'));
            Environment.SetEnvironmentVariable("TL_LISTEN_ADDRESS", "127.0.0.1");
            Environment.SetEnvironmentVariable("TL_PORT", TestDevice.FreePort().ToString());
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

        public RootServer.Server Root { get; }

        public void Dispose()
        {
            Root.Dispose();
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
