using System.IO;
using System.Threading;
using BaseServer.Core;
using BaseServer.TransportObjects;
using SharedClasses.Authentication;
using SharedClasses.Defines;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A device of the same user, as the test device host in a process of its own, whose direct
    /// path is unavailable: its TL server does not listen on the port that is dialled directly,
    /// so it is reached through the router stand-in only.
    /// </summary>
    public sealed class RoutedDevice : SecondDevice
    {
        public RoutedDevice(DeviceFixture first) : base(first, "127.0.0.3", TestDevice.FreePort().ToString())
        {
        }
    }

    /// <summary>
    /// The router stand-in carries what the direct path cannot: a tunnel between two devices.
    /// </summary>
    [Collection("Device")]
    public class RouterTests : IClassFixture<RoutedDevice>
    {
        private readonly Instance here;
        private readonly BrowserInstanceToken user;
        private readonly RoutedDevice there;

        public RouterTests(DeviceFixture fixture, RoutedDevice there)
        {
            here = fixture.Instance;
            user = fixture.User;
            this.there = there;
        }

        [Fact]
        public void BrowsesTheOtherDeviceThroughTheRouter()
        {
            Directory.CreateDirectory(Path.Combine(there.Storage, "routed"));
            File.WriteAllText(Path.Combine(there.Storage, "routed", "r.txt"), "through the router");
            string path = there.InstanceId.ToString("N") + "/storage/routed";

            // the other device logs in to the router right after it starts
            var children = here.GetFolderChildren(user, path);
            for (int i = 0; i < 3 && children.Result != TLAPIResult.Success; i++)
            {
                Thread.Sleep(500);
                children = here.GetFolderChildren(user, path);
            }
            Assert.Equal(TLAPIResult.Success, children.Result);
            Assert.Equal("r.txt", Assert.Single(children.ResultList).Title);
        }
    }
}
