using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BaseServer.Core;
using BaseServer.Core.DAL;
using BaseServer.TransportObjects.FilesFolders;
using SharedClasses.Authentication;
using SharedClasses.Defines;
using SharedClasses.Models;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using SharedClasses.ServerCommunication;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The device program on a fresh data root holding Documents/notes.dat and
    /// Documents/Work/report.txt, signed up as a new user and driven by a piped script.
    /// </summary>
    internal static partial class DeviceScript
    {
        private static readonly string[] SignUpAndOpenDocuments =
        {
            "type 8 Ann Lee", "type 9 {0}", "type 10 secret", "tap 11", "type 13 secret", "tap 14",
            // This device, Documents & Data, Documents.
            "tap 4", "tap 3", "tap 3"
        };

        /// <summary>
        /// Runs the commands after SignUpAndOpenDocuments; returns the screen each command left
        /// (at 0 the screen of Documents), and the data root.
        /// </summary>
        internal static string[] Run(DeviceFixture fixture, out string dataRoot, params string[] commands)
        {
            dataRoot = Path.Combine(Path.GetTempPath(), "test-device-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dataRoot, "external", "Documents", "Work"));
            File.WriteAllText(Path.Combine(dataRoot, "external", "Documents", "notes.dat"), "notes");
            File.WriteAllText(Path.Combine(dataRoot, "external", "Documents", "Work", "report.txt"), "report");
            string email = Guid.NewGuid().ToString("N") + "@example.com";
            string output = Output(fixture, dataRoot, TimeSpan.FromMinutes(4), SignUpAndOpenDocuments.Select(command => string.Format(command, email)).Concat(commands));
            // Each command's echo "> COMMAND" is followed by the screens it printed.
            return output.Replace("\r", "").Split("\n> ").Skip(SignUpAndOpenDocuments.Length).Take(commands.Length + 1)
                .Select(printed => printed.Substring(printed.LastIndexOf("--- screen", StringComparison.Ordinal))).ToArray();
        }
    }

    [Collection("Device")]
    public class FavoritesTests
    {
        private readonly DeviceFixture fixture;

        public FavoritesTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void AFolderAndAFileBecomeFavoritesThatOpenAndGoWithoutTheirFiles()
        {
            string dataRoot;
            string[] screens = DeviceScript.Run(fixture, out dataRoot,
                // 1-5: Work, its New favorite; back, notes.dat (no previewer: the details), its New favorite.
                "tap 3", "tap 5", "back", "tap 4", "tap 7",
                // 6-13: back to the device, Favorites; open Work there, back; hold Work, Delete.
                "back", "back", "back", "tap 4", "tap 3", "back", "hold 3", "tap 8");

            Assert.Contains("toast Work marked as favorite", screens[2]);
            Assert.Contains("toast notes.dat marked as favorite", screens[5]);
            Assert.Contains("  2 page Favorites", screens[9]);
            Assert.Contains("  3 row image list_folder.png | Work | Folder", screens[9]);
            Assert.Contains("  4 row image list_file.png | notes.dat", screens[9]);
            Assert.Contains("  3 row image list_file.png | report.txt", screens[10]);
            Assert.Contains("  2 page Favorites", screens[13]);
            Assert.Contains("  3 row image list_file.png | notes.dat", screens[13]);
            Assert.DoesNotContain("Work", screens[13]);
            Assert.True(File.Exists(Path.Combine(dataRoot, "external", "Documents", "Work", "report.txt")));
        }
    }

    /// <summary>
    /// A device of another user, the test device host in a process of its own, that shares its
    /// folders as the app's share pages do.
    /// </summary>
    public sealed class SharingDevice : IDisposable
    {
        private readonly Process process;
        private readonly string owner;

        public SharingDevice(DeviceFixture first)
        {
            string dataRoot = Path.Combine(Path.GetTempPath(), "test-device-" + Guid.NewGuid().ToString("N"));
            Storage = Path.Combine(dataRoot, "external");
            Directory.CreateDirectory(Storage);
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "DeviceHost.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.Environment["ANDROID_DATA_ROOT"] = dataRoot;
            start.Environment["ANDROID_LOCAL_IP"] = "127.0.0.3";
            start.Environment["TL_LISTEN_ADDRESS"] = "127.0.0.3";
            start.Environment["TL_PORT"] = TestDevice.FreePort().ToString();
            process = Process.Start(start);
            string ready = process.StandardOutput.ReadLine();
            Assert.StartsWith("ready ", ready);
            InstanceId = Guid.Parse(ready.Substring(6));
            string email = Guid.NewGuid().ToString("N") + "@example.com";
            RootServerCommunicator.RequestNewUserCreation(new User(email, "en", "Sam"), DeviceFixture.Password);
            owner = RootServerCommunicator.AuthenticateUserOnInstance(InstanceId, email, DeviceFixture.Password).BrowserInstanceToken;
            Assert.Equal("takeover True", Run("takeover OWNER"));
        }

        public string Storage { get; }

        public Guid InstanceId { get; }

        /// <summary>
        /// A command of the device host, OWNER standing for the owner's token; returns its answer.
        /// </summary>
        public string Run(string command)
        {
            process.StandardInput.WriteLine(command.Replace("OWNER", owner));
            return process.StandardOutput.ReadLine();
        }

        /// <summary>
        /// A new folder with a file (named as given, else a name of its own), shared with the
        /// address; returns the folder's name.
        /// </summary>
        public string Share(string email, StorageAccessPermissions permissions, string folder = null)
        {
            folder = folder ?? "s" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Directory.CreateDirectory(Path.Combine(Storage, folder));
            File.WriteAllText(Path.Combine(Storage, folder, "a.txt"), "shared");
            string path = InstanceId.ToString("N") + "/storage/" + folder;
            Assert.Equal("share " + (int)TLAPIResult.Success, Run("share OWNER " + path + " " + email + " " + (int)permissions));
            return folder;
        }

        public void Dispose()
        {
            process.StandardInput.Close();
            if (!process.WaitForExit(10000))
            {
                process.Kill();
            }
        }
    }

    [Collection("Device")]
    public class SharesTests : IClassFixture<SharingDevice>
    {
        private readonly DeviceFixture fixture;
        private readonly SharingDevice sharing;
        private readonly Instance here;

        public SharesTests(DeviceFixture fixture, SharingDevice sharing)
        {
            this.fixture = fixture;
            this.sharing = sharing;
            here = fixture.Instance;
        }

        /// <summary>
        /// The user of that address, signed in on this device.
        /// </summary>
        private BrowserInstanceToken SignIn(string email)
        {
            return new BrowserInstanceToken(RootServerCommunicator.AuthenticateUserOnInstance(here.InstanceID, email, DeviceFixture.Password).BrowserInstanceToken, true, "en");
        }

        private static string NewAddress()
        {
            return Guid.NewGuid().ToString("N") + "@example.com";
        }

        private static void SignUp(string email)
        {
            RootServerCommunicator.RequestNewUserCreation(new User(email, "en", "Rae"), DeviceFixture.Password);
        }

        /// <summary>
        /// What the user sees on the sharing device, once the device list has been shown (which
        /// forgets the user's cached devices, as DeviceListView does); null when the list does
        /// not have the sharing device.
        /// </summary>
        private FolderFileNode[] Shared(BrowserInstanceToken user)
        {
            here.ClearInstancesInfoCacheForUser(user.UserID);
            string device = sharing.InstanceId.ToString("N");
            if (!here.GetFolderChildren(user, string.Empty).ResultList.Any(node => node.Id == device))
            {
                return null;
            }
            return here.GetFolderChildren(user, device).ResultList?.ToArray() ?? new FolderFileNode[0];
        }

        private string[] SharedFolders(BrowserInstanceToken user)
        {
            return Shared(user)?.Select(node => node.Title).ToArray();
        }

        [Fact]
        public void CreateSharePageSharesWithAnAddressWithoutAccountAndTheSharesFolderListsIt()
        {
            string email = NewAddress();
            string dataRoot;
            string[] screens = DeviceScript.Run(fixture, out dataRoot,
                // 1-8: Work, Share; an address without its domain, then a whole one, Add; Modify; Share.
                "tap 3", "tap 6", "type 4 bob@example", "type 4 " + email, "tap 5", "tap 8", "tap 12", "tap 9",
                // 9-12: back to the device, its Shares.
                "back", "back", "back", "tap 5");

            Assert.Contains("  7 button Share (disabled)", screens[3]);
            Assert.Contains("  4 " + email + "\n  5 button Delete", screens[5]);
            Assert.Contains("  8 picker Permissions: Modify\n  9 button Share\n", screens[7]);
            Assert.Contains("toast Share was created", screens[8]);
            // The address is the one the root server keeps for the share (the device keeps none).
            Assert.Contains("  3 row image list_shares.png | Work | Shared with " + email + " | Permissions: Modify |", screens[12]);
        }

        [Fact]
        public void ShareDetailChangesThePermissionsAndTheSharesFolderDeletesTheShare()
        {
            string dataRoot;
            string[] screens = DeviceScript.Run(fixture, out dataRoot,
                // 1-8: Work, Share with an address; back to the device, its Shares.
                "tap 3", "tap 6", "type 4 " + NewAddress(), "tap 7", "back", "back", "back", "tap 5",
                // 9-15: the share's detail, Modify, Share; back; hold it, Delete, confirm.
                "tap 3", "tap 8", "tap 13", "back", "hold 3", "tap 4", "tap 7");

            Assert.Contains("| Permissions: Read |", screens[8]);
            Assert.Contains("  8 picker Permissions: Modify, Share", screens[11]);
            Assert.Contains("toast Share permissions were changed", screens[11]);
            Assert.Contains("| Permissions: Modify, Share |", screens[12]);
            Assert.Contains("  5 alert Are you sure?", screens[14]);
            Assert.Contains("There are no shared folders for this device", screens[15]);
        }

        [Fact]
        public void TheReceiverBrowsesTheSharedFolderOfTheSharingDeviceWithinItsPermissionsOnly()
        {
            string email = NewAddress();
            SignUp(email);
            var receiver = SignIn(email);
            string folder = sharing.Share(email, StorageAccessPermissions.Read);

            FolderFileNode shared = Assert.Single(Shared(receiver));
            Assert.Equal(folder, shared.Title);
            Assert.Equal("a.txt", Assert.Single(here.GetFolderChildren(receiver, shared.Id).ResultList).Title);
            // Read only: nothing in it is deleted, and the device's other folders stay out of reach.
            Assert.NotEqual(TLAPIResult.Success, here.DeleteFilesFolders(receiver, new[] { shared.Id + "/a.txt" }, false).Result);
            Assert.True(File.Exists(Path.Combine(sharing.Storage, folder, "a.txt")));
            Assert.NotEqual(TLAPIResult.Success, here.GetFolderChildren(receiver, sharing.InstanceId.ToString("N") + "/storage").Result);
        }

        [Fact]
        public void DeletingOneOfTwoSharesLeavesTheOtherAndTheLastTakesTheDevice()
        {
            string email = NewAddress();
            SignUp(email);
            var receiver = SignIn(email);
            string first = sharing.Share(email, StorageAccessPermissions.Read);
            string second = sharing.Share(email, StorageAccessPermissions.Read);

            Assert.Equal("unshare " + (int)TLAPIResult.Success, sharing.Run("unshare OWNER " + second));
            Assert.Equal(new[] { first }, SharedFolders(receiver));
            Assert.Equal("unshare " + (int)TLAPIResult.Success, sharing.Run("unshare OWNER " + first));
            // The device asks the root server to take the access away on a pool thread.
            for (int i = 0; i < 50 && SharedFolders(receiver) != null; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.Null(SharedFolders(receiver));
        }

        [Fact]
        public void FoldersWhoseNamesBeginAlikeAreEachSharedOnTheirOwn()
        {
            string email = NewAddress();
            SignUp(email);
            var receiver = SignIn(email);
            string folder = "s" + Guid.NewGuid().ToString("N").Substring(0, 8);

            // The shorter name is no parent of the longer one shared before it, nor after it.
            sharing.Share(email, StorageAccessPermissions.Read, folder + "b");
            sharing.Share(email, StorageAccessPermissions.Read, folder);
            sharing.Share(email, StorageAccessPermissions.Read, folder + "c");
            Assert.Equal(new[] { folder, folder + "b", folder + "c" }, SharedFolders(receiver).OrderBy(name => name, StringComparer.Ordinal));
        }

        [Fact]
        public void AUsersSharesAreReadForTheInstanceAskedOnly()
        {
            var user = new VerifiedAuthenticationToken { UserID = Guid.NewGuid() };
            using (var thisInstance = new DataAccess(here.InstanceID, user))
            using (var otherInstance = new DataAccess(Guid.NewGuid(), user))
            {
                Assert.Equal(TLAPIResult.Success, thisInstance.CreateShare("Work", FolderFileNode.FolderFileNodeType.FS_FOLDER, "/work", user.UserID, StorageAccessPermissions.Read, Guid.NewGuid()));
                Assert.Single(thisInstance.Shares);
                Assert.Empty(otherInstance.Shares);
            }
        }

        [Fact]
        public void AShareForAnAddressWithoutAccountReachesTheAccountSignedUpWithIt()
        {
            string email = NewAddress();
            string folder = sharing.Share(email, StorageAccessPermissions.Read);
            SignUp(email);
            var receiver = SignIn(email);

            // The sharing device learns the share's receiver when it starts its TL server.
            Assert.Empty(SharedFolders(receiver));
            Assert.Equal("starttl", sharing.Run("starttl"));
            Assert.Equal(new[] { folder }, SharedFolders(receiver));
        }
    }
}
