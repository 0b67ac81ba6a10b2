using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using BaseServer.Core.DAL;
using BaseServer.TransportObjects.FilesFolders;
using Mobile.Android;
using Mobile.Controls;
using Mobile.Controls.ToolbarControl;
using Mobile.Helper;
using Mobile.MobileDependencyServices;
using Mobile.Pages.SignInAndUpPages;
using Mobile.UserSession;
using Mobile.ViewModels;
using Mobile.Views.Panes.MasterPanes;
using SharedClasses.Database;
using SharedClasses.DependencyResolver;
using SharedClasses.Defines;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The app's view models in this process: the launcher activity is started once, as Android
    /// starts it, and its bound service's session (signed in with the saved token that Init
    /// restores) lists folders through the app's own panes. The session loads the fixture's
    /// instance a second time; its TL server cannot take the port the fixture's holds and stays
    /// off, and its router connection is dropped. The activity is never destroyed: its session's
    /// instance shares the cache the app registered.
    /// </summary>
    [Collection("Device")]
    public class MobileTests
    {
        private static MainActivity app;
        private readonly DeviceFixture fixture;
        private readonly Session session;
        private string folder;

        public MobileTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
            session = AppSession(fixture);
        }

        /// <summary>
        /// The session's instance has no router connection, so it reaches a device that started
        /// since directly only: the list of the network's devices it keeps for 30 seconds is
        /// dropped, so that it asks again.
        /// </summary>
        internal static void ForgetNetworkDevices()
        {
            Resolver.Resolve<SharedClasses.Cache.ICoreCache>().Remove(SharedClasses.Cache.CacheObjects.LAN_INSTANCES, "LOCALIPS");
        }

        /// <summary>
        /// The session of the app started in this process, started on first use.
        /// </summary>
        internal static Session AppSession(DeviceFixture fixture)
        {
            lock (typeof(MobileTests))
            {
                if (app == null)
                {
                    DataAccessSystem.SetGlobalSetting(GlobalSetting.SessionBrowserInstanceToken, fixture.User.StringRepresentation);
                    app = (MainActivity)Activity.Launch(typeof(MainActivity), new Intent(Intent.ActionMain));
                    // The second load logged in to the router in the fixture's place: give the
                    // place back, so pushes and tunnels still reach the fixture's instance.
                    var instance = fixture.Instance;
                    ((Session)app.Binder.GetService().GetSession()).LocalInstance.NetworkConnectionsManager.StopRouterConnections();
                    instance.NetworkConnectionsManager.StopRouterConnections();
                    instance.NetworkConnectionsManager.StartRouterConnections(instance.OnPushNotificationReceived, instance);
                }
            }
            return (Session)app.Binder.GetService().GetSession();
        }

        /// <summary>
        /// A new folder holding a picture and a subfolder, opened from the device's root as the
        /// user taps down to it; returns its list.
        /// </summary>
        private async Task<SelectableCollection> OpenNewFolderAsync()
        {
            string name = "b7-" + Guid.NewGuid().ToString("N");
            folder = Path.Combine(fixture.Storage, name);
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            // A GIF: the media store takes only JPEG and PNG files, so the camera roll stays as it is.
            File.WriteAllBytes(Path.Combine(folder, "photo.gif"), Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7"));
            var root = new FolderFileNodeViewModel(session, new FolderFileNode(session.LocalInstanceId.ToString("N")) { Title = "device", Permissions = StorageAccessPermissions.Full });
            MasterPane pane = new FolderContentListView(root, session);
            ((FolderContentListView)pane).Init(null);
            foreach (string segment in new[] { "storage", name, null })
            {
                await pane.ExecuteRefreshAsync();
                if (segment == null)
                {
                    break;
                }
                // The rows reach the list through the app's GUI queue, which another list's update
                // may be emptying at that moment.
                FolderFileNodeViewModel child = null;
                for (int i = 0; i < 50 && child == null; i++)
                {
                    child = pane.SelectableCollectionView().Items.GetItemCopy<FolderFileNodeViewModel>().SingleOrDefault(item => item.Id.EndsWith("/" + segment));
                    await Task.Delay(child == null ? 100 : 0);
                }
                Assert.NotNull(child);
                pane = MasterPaneFactory.GetMasterPane(session, child, null);
            }
            for (int i = 0; i < 50 && pane.SelectableCollectionView().Items.GetItemCopy<FolderFileNodeViewModel>().Length < 2; i++)
            {
                await Task.Delay(100);
            }
            return pane.SelectableCollectionView().Items;
        }

        [Fact]
        public async Task FolderListShowsThePictureWithPreviewAndTheSubfolderAsDirectory()
        {
            var items = (await OpenNewFolderAsync()).GetItemCopy<FolderFileNodeViewModel>();

            Assert.Equal(new[] { "sub", "photo.gif" }, items.Select(item => item.Title));
            Assert.True(items[0].IsDirectory);
            Assert.False(items[0].ImagePreview);
            Assert.True(items[1].ImagePreview);
            Assert.False(items[1].IsDirectory);
        }

        [Fact]
        public async Task HoldingThenTappingSelectsAndLeavingSelectionClears()
        {
            var items = await OpenNewFolderAsync();
            var nodes = items.GetItemCopy<FolderFileNodeViewModel>();

            // A long press selects (the cell renderer's path), a tap in selection mode adds.
            items.OnItemSelected(nodes[1]);
            await items.OnItemTappedAsync(nodes[0]);
            Assert.True(items.SelectionModeActive);
            Assert.Equal(new[] { "sub", "photo.gif" }, items.SelectedItems<FolderFileNodeViewModel>().Select(item => item.Title));

            // Back leaves selection mode (TwoPaneLayoutPage).
            items.ToggleSelectionMode();
            Assert.False(items.SelectionModeActive);
            Assert.Empty(items.SelectedItems<FolderFileNodeViewModel>());
        }

        [Fact]
        public async Task GuiWorkQueuedAfterAFailedActionStillRuns()
        {
            // The main thread runs the queue on the caller's thread and hands an action's
            // exception back. The app's own GUI work may be running the queue meanwhile, so the
            // action fails only when run here, and is queued again until it has.
            bool failed = false;
            for (int i = 0; i < 50 && !failed; i++)
            {
                int thread = Environment.CurrentManagedThreadId;
                try
                {
                    GuiThread.ExecuteCustomAction(() =>
                    {
                        if (Environment.CurrentManagedThreadId == thread)
                        {
                            throw new InvalidOperationException("failed action");
                        }
                    });
                }
                catch (InvalidOperationException)
                {
                    failed = true;
                }
                await Task.Delay(failed ? 0 : 100);
            }
            Assert.True(failed);

            var ran = new TaskCompletionSource<bool>();
            GuiThread.ExecuteCustomAction(() => ran.TrySetResult(true));
            Assert.True(await ran.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public async Task AListUpdateThatFailsOrOutlivesTheListLeavesLaterUpdatesRunning()
        {
            int calls = 0;
            var answer = new TaskCompletionSource<bool>();
            var list = new MultiSelectListView();
            list.Init(session, () => ++calls == 1 ? Task.FromException(new IOException("network")) : calls == 2 ? Task.CompletedTask : answer.Task, null, ToolbarButtonType.None, null);

            // The failed update's error reaches its caller, and the next update runs.
            await Assert.ThrowsAsync<IOException>(list.ForceUpdate);
            await list.ForceUpdate().WaitAsync(TimeSpan.FromSeconds(10));

            // The list is disposed while an update waits for its answer.
            Task last = list.ForceUpdate();
            list.Dispose();
            answer.SetResult(true);
            await last.WaitAsync(TimeSpan.FromSeconds(10));
        }

        [Fact]
        public async Task AGoogleSignInPageListensForTheRedirectAfterAnotherWasDisposed()
        {
            int port = TestDevice.FreePort();
            Environment.SetEnvironmentVariable("GOOGLE_REDIRECT_PORT", port.ToString());
            new GoogleLoginPage(session).Dispose();
            var page = new GoogleLoginPage(session);
            try
            {
                await page.InitAsync();
                using (var client = new System.Net.Http.HttpClient())
                {
                    Assert.Equal("<HTML><BODY> </BODY></HTML>", await client.GetStringAsync("http://127.0.0.1:" + port + "/?state=other"));
                }
            }
            finally
            {
                page.Dispose();
                Environment.SetEnvironmentVariable("GOOGLE_REDIRECT_PORT", null);
            }
        }

        [Fact]
        public async Task RowsReadOnTheMainThreadWhileAnEntryIsInsertedShowEachEntryOnce()
        {
            var items = new SelectableCollection(null);
            var list = new ListView { ItemsSource = items };
            var rows = new TaskCompletionSource<string[]>();
            // The list's count changes before its rows do: the screen is drawn meanwhile, on the
            // main thread, as the device draws it.
            ((INotifyPropertyChanged)items).PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "Count" && items.Count == 2)
                {
                    Task.Run(() => Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                        rows.TrySetResult(Enumerable.Range(0, templated.Count).Select(i => ((BaseViewModel)templated[i].BindingContext).Title).ToArray());
                    })).Wait(500);
                }
            };

            // As the file system lists them: the second sorts before the first.
            GuiThread.AddCollectionItems(items, new[] { "q1.txt", "budget.txt" }.Select(name =>
                new FolderFileNodeViewModel(session, new FolderFileNode(session.LocalInstanceId.ToString("N") + "/Reports/" + name) { Title = name })));

            Assert.Equal(new[] { "budget.txt", "q1.txt" }, await rows.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public async Task CopyRunsToCompletedWithItsTitleAndFullPercentage()
        {
            var nodes = (await OpenNewFolderAsync()).GetItemCopy<FolderFileNodeViewModel>();
            FileOperationWrapper operation = null;

            // As the folder list pastes a copied item into a folder.
            var handler = Resolver.Resolve<IFileOperationServiceManager>().GetFileOperationHandler();
            await handler.CopyMoveObjectAsync(session, new[] { nodes[1] }, nodes[0], false, created => operation = created).WaitAsync(TimeSpan.FromMinutes(1));

            Assert.Equal("Copying 'photo.gif' to 'sub'", operation.Title);
            Assert.Equal("Completed", operation.Detail);
            Assert.Equal("100.0%", operation.PercentComplete);
            Assert.False(operation.HasErrorOccured);
            Assert.False(operation.IsRunning);
            Assert.True(File.Exists(Path.Combine(folder, "sub", "photo.gif")));
        }
    }
}
