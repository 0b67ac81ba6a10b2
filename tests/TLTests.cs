/*
 * Starts a second device as a separate DeviceHost process and uses TL between it and the fixture's
 * device, through Instance methods: listing, reading, creating, renaming, moving, deleting,
 * uploading and downloading, plus the instance-selection handshake. SecondDevice is a class
 * fixture, so one child process serves every test in TLTests, and tests use fresh names inside its
 * shared storage. The child speaks a line protocol on its standard streams: it prints ready with
 * its instance id, receives a takeover command carrying a token for the fixture's user, and
 * answers with the result. Asynchronous file operations are polled with GetFileOperationState
 * until Done or about five seconds pass.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using BaseServer.Core;
using BaseServer.TransportObjects.Operations.Transfers;
using SharedClasses.Authentication;
using SharedClasses.Defines;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A second device, the test device host in a process of its own with its own data root and
    /// loopback address, owned by the same user.
    /// </summary>
    public class SecondDevice : IDisposable
    {
        /// <summary>
        /// The child host; its standard input stays open while the device runs and is closed to end
        /// it.
        /// </summary>
        private readonly Process process;

        public SecondDevice(DeviceFixture first) : this(first, "127.0.0.2", null)
        {
        }

        /// <summary>
        /// A TL port of null leaves the device on the port the code dials.
        /// </summary>
        protected SecondDevice(DeviceFixture first, string address, string tlPort)
        {
            // A unique data root under the temp folder keeps the child's instance apart from the
            // fixture's.
            DataRoot = Path.Combine(Path.GetTempPath(), "test-device-" + Guid.NewGuid().ToString("N"));
            Storage = Path.Combine(DataRoot, "external");
            // The host runs under dotnet from the test output folder, with both standard streams
            // redirected for the line protocol.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "DeviceHost.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            start.Environment["ANDROID_DATA_ROOT"] = DataRoot;
            start.Environment["ANDROID_LOCAL_IP"] = address;
            start.Environment["TL_LISTEN_ADDRESS"] = address;
            // ProcessStartInfo.Environment starts as a copy of this process's environment, which
            // DeviceFixture gave a TL_PORT; removing it keeps the child off that port unless a
            // port is passed.
            start.Environment.Remove("TL_PORT");
            if (tlPort != null)
            {
                start.Environment["TL_PORT"] = tlPort;
            }
            process = Process.Start(start);
            // Blocks until the child prints its first line, "ready " followed by the instance
            // Guid; Substring(6) skips those six characters.
            string ready = process.StandardOutput.ReadLine();
            Assert.StartsWith("ready ", ready);
            InstanceId = Guid.Parse(ready.Substring(6));
            // The fixture's user signs in on the child's instance, and that token is sent so the
            // child makes the user its owner before any test runs.
            process.StandardInput.WriteLine("takeover " + first.SignIn(InstanceId).StringRepresentation);
            Assert.Equal("takeover True", process.StandardOutput.ReadLine());
        }

        public string DataRoot { get; }

        public string Storage { get; }

        public Guid InstanceId { get; }

        public void Dispose()
        {
            process.StandardInput.Close();
            // Closing input tells the host to stop; if it has not exited after 10000 ms it is
            // killed.
            if (!process.WaitForExit(10000))
            {
                process.Kill();
            }
        }
    }

    /// <summary>
    /// One device uses the folders of the other over TL, through the instance's own methods.
    /// </summary>
    [Collection("Device")]
    public class TLTests : IClassFixture<SecondDevice>
    {
        private readonly Instance here;
        private readonly BrowserInstanceToken user;
        private readonly SecondDevice there;
        private readonly string hereStorage;

        public TLTests(DeviceFixture fixture, SecondDevice there)
        {
            here = fixture.Instance;
            hereStorage = fixture.Storage;
            user = fixture.User;
            this.there = there;
        }

        private string NodePath(params string[] parts)
        {
            // Builds the path that TL uses for the other device: NodePath("x", "a.txt") gives the
            // instance id in N format followed by /storage/x/a.txt, and NodePath() gives just the
            // storage root.
            return string.Join("/", new[] { there.InstanceId.ToString("N"), "storage" }.Concat(parts));
        }

        [Fact]
        public void FoldersAndFilesOfTheOtherDevice()
        {
            // A random folder name keeps this test apart from the others on the shared second
            // device.
            string folder = "tl" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Directory.CreateDirectory(Path.Combine(there.Storage, folder));
            File.WriteAllText(Path.Combine(there.Storage, folder, "a.txt"), "over the wire");

            var children = here.GetFolderChildren(user, NodePath(folder));
            Assert.Equal(TLAPIResult.Success, children.Result);
            Assert.Equal("a.txt", Assert.Single(children.ResultList).Title);

            using (var read = here.ReadFile(user, NodePath(folder, "a.txt"), 0, -1, true))
            using (var bytes = new MemoryStream())
            {
                Assert.True(read.DownloadTo(bytes));
                Assert.Equal("over the wire", System.Text.Encoding.UTF8.GetString(bytes.ToArray()));
            }

            Assert.Equal(TLAPIResult.Success, here.CreateFolder(user, NodePath(folder, "made")).Result);
            Assert.True(Directory.Exists(Path.Combine(there.Storage, folder, "made")));
            Assert.Equal(TLAPIResult.Success, here.RenameNode(user, NodePath(folder, "a.txt"), "b.txt").Result);
            // The operation runs asynchronously; its id is polled below, at most 100 times 50 ms
            // apart.
            var operation = here.MoveCopyFileFolderAsync(user, new[] { NodePath(folder, "b.txt") }, NodePath(folder, "made"), false);
            FileOpState state = FileOpState.None;
            for (int i = 0; i < 100 && state != FileOpState.Done; i++)
            {
                Thread.Sleep(50);
                state = here.GetFileOperationState(user, operation.FileOperationID).State;
            }
            Assert.Equal(FileOpState.Done, state);
            // After the operation and this delete, the test folder must hold only made, with b.txt
            // inside it.
            Assert.Equal(TLAPIResult.Success, here.DeleteFilesFolders(user, new[] { NodePath(folder, "b.txt") }, false).Result);
            Assert.Equal(new[] { "made" }, Directory.GetFileSystemEntries(Path.Combine(there.Storage, folder)).Select(Path.GetFileName));
            Assert.True(File.Exists(Path.Combine(there.Storage, folder, "made", "b.txt")));
        }

        /// <summary>
        /// The first message names the instance the caller wants, encrypted with that instance's
        /// key: the other device confirms only its own.
        /// </summary>
        [Fact]
        public void TheOtherDeviceConfirmsOnlyItsOwnInstanceId()
        {
            // The other device's id must be confirmed, and this device's own id refused.
            foreach (var (asked, confirmed) in new[] { (there.InstanceId, true), (here.InstanceID, false) })
            {
                // A fresh AES key for each attempt; the TCPTL targets the instance being asked
                // for.
                var tcpTl = new BaseServer.Core.TL.TCPTL(here, asked, new SharedClasses.Router.AesCryptor().CFBKey());
                // Dials the second device's loopback address directly, without the router.
                var connection = new BaseServer.Core.TL.Tcp.OutgoingTcpConnection(System.Net.IPAddress.Parse("127.0.0.2"), 4142, null);
                Assert.True(connection.ConnectToPeer(2500));
                // The receiver is set before BeginReceive so that incoming data always has a TCPTL
                // to handle it.
                connection.SetReceiver(tcpTl);
                tcpTl.AsyncConnection = connection;
                connection.BeginReceive();

                var answer = tcpTl.RemoteTLAPI.SendTLSelectInstanceRequest(asked, 5000);

                // No answer within the wait counts as not confirmed.
                Assert.Equal(confirmed, answer != null && answer.TLSelectInstanceResult);
                tcpTl.Dispose();
            }
        }

        [Fact]
        public void CopyUploadsAFileOntoTheOtherDevice()
        {
            string name = "up" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".txt";
            File.WriteAllText(Path.Combine(hereStorage, name), "sent there");

            // The source lies on this device's own storage; the target is the root of the other
            // device's storage.
            var operation = here.MoveCopyFileFolderAsync(user, new[] { here.InstanceID.ToString("N") + "/storage/" + name }, NodePath(), false);
            FileOpState state = FileOpState.None;
            for (int i = 0; i < 100 && state != FileOpState.Done; i++)
            {
                Thread.Sleep(50);
                state = here.GetFileOperationState(user, operation.FileOperationID).State;
            }

            Assert.Equal(FileOpState.Done, state);
            Assert.Equal("sent there", File.ReadAllText(Path.Combine(there.Storage, name)));
        }

        [Fact]
        public void DownloadCopiesAFileFromTheOtherDevice()
        {
            File.WriteAllText(Path.Combine(there.Storage, "download.txt"), "copied here");

            using (var download = here.DownloadTo(user, new[] { NodePath("download.txt") }, false))
            using (var bytes = new MemoryStream())
            {
                Assert.True(download.DownloadTo(bytes));
                Assert.Equal("copied here", System.Text.Encoding.UTF8.GetString(bytes.ToArray()));
            }
        }
    }

    public class ConsumerProducerStreamTests
    {
        [Fact]
        public void ReadAfterDisposeReturnsZero()
        {
            var stream = new BaseServer.Core.TL.ConsumerProducerStream();
            stream.Write(new byte[] { 1, 2, 3 }, 0, 3);
            stream.Dispose();

            // After Dispose, Read reports the end of the stream with 0 even though the written
            // bytes were never read.
            Assert.Equal(0, stream.Read(new byte[3], 0, 3));
        }
    }
}
