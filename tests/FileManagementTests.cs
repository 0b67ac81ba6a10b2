/*
 * Drives file copies, cancellation and opening between this device and the user's second device
 * through the app's session and its resolved file operation handler, without the device's screens.
 * Each test makes its own uniquely named folder in one device's storage or the other's. NodeAsync
 * turns a storage path into the view model the handler and panes expect. CopyAsync starts a copy
 * and answers the name-conflict action sheet by polling the shared list of shown dialogs. The
 * tests then check the files on disk and the operation's reported state.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Mobile.MobileDependencyServices;
using Mobile.UserSession;
using Mobile.ViewModels;
using Mobile.Views.Panes.DetailPanes.FileDetailPanes;
using SharedClasses.DependencyResolver;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Files of this device and of the user's other device, handled through the app's session,
    /// its file operation handler and its panes, as the folder list and the file details use them.
    /// </summary>
    [Collection("Device")]
    public class FileManagementTests : IClassFixture<SecondDevice>
    {
        private readonly DeviceFixture fixture;
        private readonly SecondDevice there;
        private readonly Session session;

        public FileManagementTests(DeviceFixture fixture, SecondDevice there)
        {
            this.fixture = fixture;
            this.there = there;
            session = MobileTests.AppSession(fixture);
            // The session's instance hears no pushes (see MobileTests): the other device is new to
            // it once the user's device list is refreshed, as pulling the list down does, and once
            // the devices of the network are asked for again (kept for 30 s).
            session.ClearInstancesInfoCacheForUser();
            MobileTests.ForgetNetworkDevices();
        }

        /// <summary>
        /// Ids have the form "&lt;instance as 32 hex digits&gt;/storage/&lt;path&gt;"; Single
        /// throws unless the details call returns exactly one node.
        /// </summary>
        private async Task<FolderFileNodeViewModel> NodeAsync(Guid instance, string path)
        {
            var details = await session.FolderFileDetailsAsync(instance.ToString("N") + "/storage/" + path);
            return new FolderFileNodeViewModel(session, details.ResultList.Single());
        }

        private static string NewFolder(string storage)
        {
            // "fm" plus six hex digits keeps each test's folder apart in storage the tests share.
            string name = "fm" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Directory.CreateDirectory(Path.Combine(storage, name));
            return name;
        }

        /// <summary>
        /// Copies as the folder list pastes, answering the action sheet of a name conflict with the
        /// given option; returns the operation once it has ended.
        /// </summary>
        private async Task<FileOperationWrapper> CopyAsync(FolderFileNodeViewModel source, FolderFileNodeViewModel destination, string answer)
        {
            // Set by the handler's callback; stays null if the handler never reports an operation.
            FileOperationWrapper operation = null;
            var handler = Resolver.Resolve<IFileOperationServiceManager>().GetFileOperationHandler();
            Task copy = handler.CopyMoveObjectAsync(session, new[] { source }, destination, false, created => operation = created);
            // The answer is cleared once clicked, so the sheet is answered at most once; if the
            // copy ends without a conflict, the answer is never used.
            while (answer != null && !copy.IsCompleted)
            {
                AlertDialog sheet;
                // The shown-dialog list is shared with the handler's own threads, so it is read
                // under its lock.
                lock (AlertDialog.Shown)
                {
                    sheet = AlertDialog.Shown.FirstOrDefault(dialog => dialog.Items != null && dialog.Items.Contains(answer));
                }
                if (sheet != null)
                {
                    // Clicks by position, so the item's index in the sheet's own Items array is
                    // used.
                    sheet.PerformItemClick(Array.IndexOf(sheet.Items, answer));
                    answer = null;
                }
                await Task.Delay(100);
            }
            // WaitAsync throws a TimeoutException if the copy has not ended within a minute.
            await copy.WaitAsync(TimeSpan.FromMinutes(1));
            return operation;
        }

        [Fact]
        public async Task CopyFromTheOtherDeviceAsksOnAConflictAndKeepsBoth()
        {
            string remote = NewFolder(there.Storage);
            File.WriteAllText(Path.Combine(there.Storage, remote, "a.txt"), "from there");
            string local = NewFolder(fixture.Storage);
            File.WriteAllText(Path.Combine(fixture.Storage, local, "a.txt"), "here");

            // Both folders hold a.txt, so the copy meets a name conflict and answers it with "Keep
            // both".
            var operation = await CopyAsync(await NodeAsync(there.InstanceId, remote + "/a.txt"), await NodeAsync(session.LocalInstanceId, local), "Keep both");

            Assert.Equal("Completed", operation.Detail);
            // "Keep both" leaves the existing file as it was and writes the incoming one under a
            // numbered name, a.txt becoming "a (1).txt".
            Assert.Equal("here", File.ReadAllText(Path.Combine(fixture.Storage, local, "a.txt")));
            Assert.Equal("from there", File.ReadAllText(Path.Combine(fixture.Storage, local, "a (1).txt")));
        }

        [Fact]
        public async Task CancelStopsACopyToTheOtherDevice()
        {
            string local = NewFolder(fixture.Storage);
            // A thousand files make the copy long enough to cancel part way through.
            for (int i = 0; i < 1000; i++)
            {
                File.WriteAllText(Path.Combine(fixture.Storage, local, "f" + i + ".txt"), "file " + i);
            }
            string remote = NewFolder(there.Storage);
            FileOperationWrapper operation = null;
            var handler = Resolver.Resolve<IFileOperationServiceManager>().GetFileOperationHandler();
            Task copy = handler.CopyMoveObjectAsync(session, new[] { await NodeAsync(session.LocalInstanceId, local) }, await NodeAsync(there.InstanceId, remote), false, created => operation = created);

            // As the state page's Cancel button does, once the copy has begun.
            while (!(operation?.Progress > 0))
            {
                // While operation is null, operation?.Progress > 0 is false, so the loop also
                // waits for the callback to hand the operation over.
                await Task.Delay(100);
            }
            Assert.True(await operation.CancelFileOperationAsync());
            await copy.WaitAsync(TimeSpan.FromMinutes(1));

            string copied = Path.Combine(there.Storage, remote, local);
            // Counts again after three seconds: an equal count shows nothing more was written once
            // the cancel took effect.
            int count = Directory.GetFiles(copied).Length;
            await Task.Delay(3000);
            Assert.Equal(count, Directory.GetFiles(copied).Length);
            // At least one file but not all 1000 shows the copy began and was stopped part way.
            Assert.InRange(count, 1, 999);
        }

        [Fact]
        public async Task OpenDownloadsAFileOfTheOtherDeviceAndHandsItToAViewer()
        {
            // Names text as a viewer type, the kind of the file this test opens.
            Environment.SetEnvironmentVariable("ANDROID_VIEWER_TYPES", "text/*");
            string remote = NewFolder(there.Storage);
            File.WriteAllText(Path.Combine(there.Storage, remote, remote + ".txt"), "to read");
            var pane = new FileDetailsView(session, Color.White, await NodeAsync(there.InstanceId, remote));
            pane.Init(await NodeAsync(there.InstanceId, remote + "/" + remote + ".txt"));
            var open = ((StackLayout)pane.Content).Children.OfType<IToolbarControl>().Single().OpenButton;
            // Polls for up to five seconds (50 times 100 ms) for the Open button to become
            // visible.
            for (int i = 0; i < 50 && !open.IsVisible; i++)
            {
                await Task.Delay(100);
            }
            Assert.True(open.IsVisible);

            open.Command.Execute(null);
            // The Open button is expected to download the remote file into the public Downloads
            // directory under its own name.
            string downloaded = Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).Path, remote + ".txt");
            Intent view = null;
            // Polls for up to ten seconds for an activity whose data ends with the file's name,
            // reading the shared list under its lock.
            for (int i = 0; i < 100 && view == null; i++)
            {
                await Task.Delay(100);
                lock (Context.StartedActivities)
                {
                    view = Context.StartedActivities.LastOrDefault(intent => intent.Data != null && intent.Data.ToString().EndsWith(remote + ".txt"));
                }
            }

            // Compares action, data URI and MIME type in a single assertion, so a mismatch shows
            // all three.
            Assert.Equal((Intent.ActionView, "file://" + downloaded, "text/plain"), (view.Action, view.Data.ToString(), view.Type));
            Assert.Equal("to read", File.ReadAllText(downloaded));
        }
    }
}
