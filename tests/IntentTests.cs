using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Mobile.Android;
using Mobile.Android.OpenInIntent;
using Mobile.Android.Services;
using Mobile.Controls.Pages;
using Mobile.MobileDependencyServices;
using Mobile.Pages;
using Mobile.UserSession;
using Mobile.ViewModels;
using SharedClasses.DependencyResolver;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Intents that reach the app's activity: a file another app opens with it, and the intent of
    /// a file operation's notification, delivered as Android delivers them.
    /// </summary>
    [Collection("Device")]
    public class IntentTests : IClassFixture<SecondDevice>
    {
        private readonly DeviceFixture fixture;
        private readonly SecondDevice there;
        private readonly Session session;

        public IntentTests(DeviceFixture fixture, SecondDevice there)
        {
            this.fixture = fixture;
            this.there = there;
            session = MobileTests.AppSession(fixture);
            // See FileManagementTests: the other device is new to the session's instance.
            session.ClearInstancesInfoCacheForUser();
            // Without this, the cached list of network devices could leave out the second device
            // for up to 30 seconds.
            MobileTests.ForgetNetworkDevices();
        }

        /// <summary>
        /// Polls up to 100 times at 100 ms intervals, about ten seconds in all, then calls found
        /// once more and returns that result, which is null if nothing appeared.
        /// </summary>
        private static async Task<T> WaitForAsync<T>(Func<T> found) where T : class
        {
            for (int i = 0; i < 100 && found() == null; i++)
            {
                await Task.Delay(100);
            }
            return found();
        }

        [Fact]
        public async Task AFileFromAnotherAppIsOfferedToTheDevicesAndCopiedToTheOtherOne()
        {
            string name = "handed" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".txt";
            // The file sits in the temp folder, outside any instance's storage, as a file another
            // app would hand over.
            string outside = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(outside, "from another app");
            var intent = new Intent(Intent.ActionView) { Data = Android.Net.Uri.Parse("file://" + outside) };

            // As MainActivity shows the page the handler gives.
            var navigation = new BaseNavigationPage(await OpenFileIntentHandler.HandleAsync(session, intent));
            ((IPageController)navigation.CurrentPage).SendAppearing();
            // The handler's page is wrapped and made to appear as the activity would; the test
            // then waits until the navigation's current page is a TwoPaneLayoutPage.
            var devices = await WaitForAsync(() => navigation.CurrentPage as TwoPaneLayoutPage);
            Assert.Equal("Raldelix", devices.Title);

            // Paste in a folder of the other device, as its folder list does.
            var copied = session.GuiSession.GetCopiedClipboardItems().Single();
            string remote = "in" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // The target folder is made on the second device's disk and then looked up through the
            // session; Single needs the details call to return exactly that one node.
            Directory.CreateDirectory(Path.Combine(there.Storage, remote));
            var folder = (await session.FolderFileDetailsAsync(there.InstanceId.ToString("N") + "/storage/" + remote)).ResultList.Single();
            var handler = Resolver.Resolve<IFileOperationServiceManager>().GetFileOperationHandler();
            // The wait bounds the copy to one minute, so a stalled transfer fails the test instead
            // of hanging it.
            await handler.CopyMoveObjectAsync(session, new[] { copied }, new FolderFileNodeViewModel(session, folder), false, null).WaitAsync(TimeSpan.FromMinutes(1));

            // The copy arrives under the name "Cache_o_" followed by the original name, not the
            // bare name.
            Assert.Equal("from another app", File.ReadAllText(Path.Combine(there.Storage, remote, "Cache_o_" + name)));
        }

        [Fact]
        public async Task AFileOperationsNotificationReopensItsPageAndAnUnknownOneTheMainPage()
        {
            string folder = Path.Combine(fixture.Storage, "n" + Guid.NewGuid().ToString("N").Substring(0, 6));
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            // The folder holds one file and one subfolder, so the two Single calls below each pick
            // exactly one node: the file is copied into the subfolder.
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            var nodes = (await session.GetFolderChildrenAsync(session.LocalInstanceId.ToString("N") + "/storage/" + Path.GetFileName(folder))).ResultList
                .Select(node => new FolderFileNodeViewModel(session, node)).ToArray();
            FileOperationWrapper operation = null;
            var handler = Resolver.Resolve<IFileOperationServiceManager>().GetFileOperationHandler();
            // The callback keeps the wrapper the handler creates; its FileOperationIndex selects
            // the notification below.
            await handler.CopyMoveObjectAsync(session, new[] { nodes.Single(node => !node.IsDirectory) }, nodes.Single(node => node.IsDirectory), false, created => operation = created);

            Notification notification;
            // Posted is read under its own lock. The entry's id is FirstFileOperation plus the
            // operation's index, so index 3 is found at FirstFileOperation + 3.
            lock (NotificationManagerCompat.Posted)
            {
                notification = NotificationManagerCompat.Posted[(int)NotificationIds.FirstFileOperation + operation.FileOperationIndex];
            }
            // Relaunching with the notification's content intent is what a tap on that
            // notification does.
            Activity.Launch(typeof(MainActivity), notification.ContentIntent.Intent);
            var page = await WaitForAsync(() => (Xamarin.Forms.Application.Current.MainPage as NavigationPage)?.CurrentPage as FileOperationStatePage);
            // The state page is bound to the very wrapper the copy created, not to a copy of it.
            Assert.Same(operation, page.BindingContext);

            var unknown = new Intent(MainActivity.IntentActionShowFileOperation);
            // Adding 1000 to the index names an operation that does not exist; the activity then
            // falls back to the two-pane main page.
            unknown.PutExtra(MainActivity.IntentExtraShowFileOperationIndex, operation.FileOperationIndex + 1000);
            Activity.Launch(typeof(MainActivity), unknown);
            Assert.NotNull(await WaitForAsync(() => (Xamarin.Forms.Application.Current.MainPage as NavigationPage)?.CurrentPage as TwoPaneLayoutPage));
        }
    }
}
