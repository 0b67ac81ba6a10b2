/*
 * Sets up the single device that the Device collection shares: a data root, the root server and
 * router on free loopback ports, environment variables pointing the app at them, the app's
 * services, the loaded instance with its key pair, and a signed-in user. xUnit builds one
 * DeviceFixture for all classes in the collection, so they see the same instance, servers and user
 * and do not run in parallel. The environment variables are set before the services register and
 * the instance loads, and child processes started later inherit them.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BaseServer.Core;
using BaseServer.Core.Helper;
using SharedClasses.Authentication;
using SharedClasses.Models;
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
            // Installs the manifest from the test output folder before any other setup.
            Android.Content.PM.PackageManager.Install(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            // Set only when absent, so a process given its own data root keeps it and repeated
            // calls keep the first choice.
            if (Environment.GetEnvironmentVariable("ANDROID_DATA_ROOT") == null)
            {
                Environment.SetEnvironmentVariable("ANDROID_DATA_ROOT", Path.Combine(Path.GetTempPath(), "test-device-" + Guid.NewGuid().ToString("N")));
            }
        }

        internal static int FreePort()
        {
            // Port 0 makes the OS pick a free port; the probe is released so the caller can bind
            // it.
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
    /// One device of the test run, with the services the app registers, and the root server and
    /// router stand-ins on loopback ports.
    /// </summary>
    public sealed class DeviceFixture : IDisposable
    {
        public DeviceFixture()
        {
            TestDevice.Prepare();
            Root = new RootServer.Server(TestDevice.FreePort(), Path.Combine(Path.GetTempPath(), "root-" + Guid.NewGuid().ToString("N") + ".db"));
            Root.Start();
            // Any trailing slash of the prefix is removed before it goes into the variable.
            Environment.SetEnvironmentVariable("ROOT_SERVER_URL", Root.Prefix.TrimEnd('/'));
            Router = new global::Router.Server(TestDevice.FreePort());
            Router.Start();
            Environment.SetEnvironmentVariable("ROUTER_HOST", "127.0.0.1:" + Router.Port);
            Environment.SetEnvironmentVariable("TL_LISTEN_ADDRESS", "127.0.0.1");
            // A free TL port for this process; SecondDevice removes the variable from its child's
            // environment.
            Environment.SetEnvironmentVariable("TL_PORT", TestDevice.FreePort().ToString());
            Device.RegisterServices();

            Storage = Android.OS.Environment.ExternalStorageDirectory.Path;

            // Loaded after the services register; a key pair is created if needed, then the server
            // components start for the instance's id.
            Instance = Instance.LoadInstance();
            KeyPairGenerator.GenerateRSAKeypairIfNecessary(Instance.InstanceID);
            ServerSingleton.Instance.InitComponents(Instance.InstanceID);

            // A unique e-mail for each run lets the shared root server hold many test users.
            Email = Guid.NewGuid().ToString("N") + "@example.com";
            RootServerCommunicator.RequestNewUserCreation(new User(Email, "en", "Ann"), Password);
            User = SignIn(Instance.InstanceID);
        }

        public const string Password = "pw";

        public RootServer.Server Root { get; }

        public global::Router.Server Router { get; }

        public Instance Instance { get; }

        public string Storage { get; }

        public string Email { get; }

        /// <summary>
        /// The signed-in user's token on this device.
        /// </summary>
        public BrowserInstanceToken User { get; }

        public BrowserInstanceToken SignIn(Guid instanceId)
        {
            var pair = RootServerCommunicator.AuthenticateUserOnInstance(instanceId, Email, Password);
            return new BrowserInstanceToken(pair.BrowserInstanceToken, true, "en");
        }

        internal static void WritePhoto(string path, DateTime taken)
        {
            using (var picture = new SkiaSharp.SKBitmap(40, 30))
            using (var data = picture.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 80))
            using (var file = File.Create(path))
            {
                data.SaveTo(file);
            }
            // The write time is set after the file is closed, because writing to the file
            // afterwards would change it again.
            File.SetLastWriteTime(path, taken);
        }

        public void Dispose()
        {
            // Stopped in reverse order of startup: first the instance, then the servers it talks
            // to.
            Instance.Dispose();
            Router.Dispose();
            Root.Dispose();
        }
    }
}
