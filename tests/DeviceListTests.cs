using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Mobile.Controls;
using Mobile.Controls.Buttons;
using Mobile.Controls.Entries;
using Mobile.Helper;
using Mobile.Styles;
using Mobile.UserSession;
using Mobile.ViewModels;
using Mobile.Views.Panes.MasterPanes;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The device list and a device's settings, through the app's own panes and pages, with the
    /// user's second device in a process of its own.
    /// </summary>
    [Collection("Device")]
    public class DeviceListTests
    {
        private readonly DeviceFixture fixture;
        private readonly Session session;

        /// <summary>
        /// A second device on a loopback address of its own, new to the session's instance.
        /// </summary>
        private sealed class OtherDevice : SecondDevice
        {
            internal OtherDevice(DeviceFixture first, string address) : base(first, address, null)
            {
                MobileTests.ForgetNetworkDevices();
            }
        }

        public DeviceListTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
            session = MobileTests.AppSession(fixture);
        }

        /// <summary>
        /// The list's row of the device once it shows the device in that state: the list reloads
        /// when the root server's push tells it the user's devices changed.
        /// </summary>
        private static async Task<InstanceInfoViewModel> RowAsync(DeviceListView list, Guid instance, string state, string title = null)
        {
            InstanceInfoViewModel row = null;
            for (int i = 0; i < 100 && (row == null || row.DetailText != state || (title != null && row.Title != title)); i++)
            {
                await Task.Delay(100);
                await list.UpdateCollectionView();
                row = list.SelectableCollectionView().Items.GetItemCopy<InstanceInfoViewModel>().SingleOrDefault(item => item.InstanceID == instance);
            }
            Assert.Equal(state, row?.DetailText);
            Assert.Equal(title ?? row.Title, row.Title);
            return row;
        }

        [Fact]
        public async Task ListShowsTheOtherDeviceOpensItsFoldersAndShowsItOfflineOnceItStops()
        {
            var list = new DeviceListView(session);
            list.Init();
            Guid other;
            using (var device = new OtherDevice(fixture, "127.0.0.4"))
            {
                other = device.InstanceId;
                var row = await RowAsync(list, other, "Online");
                Assert.Equal(FolderFileNodeTypeIcons.OpacityOnline, row.ImageOpacity);
                Assert.Contains(list.SelectableCollectionView().Items.GetItemCopy<InstanceInfoViewModel>(), item => item.DetailText == "This device");

                // Tapping the device opens its folders.
                var pane = MasterPaneFactory.GetMasterPane(session, row, null);
                for (int i = 0; i < 100 && !pane.SelectableCollectionView().Items.GetItemCopy<FolderFileNodeViewModel>().Any(); i++)
                {
                    await Task.Delay(100);
                }
                Assert.Contains(pane.SelectableCollectionView().Items.GetItemCopy<FolderFileNodeViewModel>(), item => item.Id.EndsWith("/storage"));
            }

            // The router sees it go, and the root server has the list reload.
            var offline = await RowAsync(list, other, "Offline");
            Assert.Equal(FolderFileNodeTypeIcons.OpacityOffline, offline.ImageOpacity);

            // Opened now, the device is woken, with the message for its host's system.
            var folders = (FolderContentListView)MasterPaneFactory.GetMasterPane(session, offline, null);
            await folders.ExecuteRefreshAsync();
            var header = (ListHeaderViewModel)folders.ListView.ItemsView.Header;
            Assert.Equal("Succesfully woken up the device. It can take a while until it has finished starting up.", header.Text);
            list.OnPaneDisappearing();
        }

        private static IEnumerable<Element> Descendants(Element element)
        {
            foreach (Element child in ((IElementController)element).LogicalChildren.ToArray())
            {
                yield return child;
                foreach (Element below in Descendants(child))
                {
                    yield return below;
                }
            }
        }

        /// <summary>
        /// Opens the device's settings from the list's toolbar, renames it, and saves with the
        /// answer given to the question whether to delete the photo index.
        /// </summary>
        private async Task SaveSettingsAsync(InstanceInfoViewModel device, string name, bool deleteIndex)
        {
            var navigation = Application.Current.MainPage.Navigation;
            int depth = navigation.NavigationStack.Count;
            PageFactory.ShowInstanceSettingsPage(session, device);
            for (int i = 0; i < 100 && navigation.NavigationStack.Count == depth; i++)
            {
                await Task.Delay(100);
            }
            var page = navigation.NavigationStack.Last();
            // The first check box is "Always visible"; it is enabled once the settings are read.
            var hide = Descendants(page).OfType<Checkbox>().First();
            for (int i = 0; i < 100 && !hide.IsEnabled; i++)
            {
                await Task.Delay(100);
            }
            Assert.True(hide.IsEnabled);
            Descendants(page).OfType<EntryWithLabel>().Single().Text = name;
            int dialogs = AlertDialog.Shown.Count;
            Descendants(page).OfType<IconButton>().Single(button => button.Text == "Save").Command.Execute(null);

            // Photo indexing is off on this platform: saving asks whether to delete the index.
            for (int i = 0; i < 100 && AlertDialog.Shown.Count == dialogs; i++)
            {
                await Task.Delay(100);
            }
            var question = AlertDialog.Shown.Last();
            Assert.Equal("Delete Photo Index?", question.Title);
            question.PerformClick(deleteIndex ? DialogButtonType.Positive : DialogButtonType.Negative);
            for (int i = 0; i < 100 && navigation.NavigationStack.Contains(page); i++)
            {
                await Task.Delay(100);
            }
            Assert.DoesNotContain(page, navigation.NavigationStack);
        }

        [Fact]
        public async Task SettingsSaveTheNameAndDeleteThePhotoIndexOnlyWhenAnsweredYes()
        {
            using (var device = new OtherDevice(fixture, "127.0.0.5"))
            {
                var list = new DeviceListView(session);
                list.Init();
                var row = await RowAsync(list, device.InstanceId, "Online");
                string thumbnails = Path.Combine(device.Storage, "Android", "data", Android.App.Application.Context.PackageName, "cache", ".fdicon");
                Directory.CreateDirectory(thumbnails);

                File.WriteAllText(Path.Combine(thumbnails, "kept"), "icon");
                await SaveSettingsAsync(row, "Kitchen", false);
                Assert.True(File.Exists(Path.Combine(thumbnails, "kept")));
                row = await RowAsync(list, device.InstanceId, "Online", "Kitchen");

                await SaveSettingsAsync(row, "Hall", true);
                Assert.False(File.Exists(Path.Combine(thumbnails, "kept")));
                Assert.Equal("Hall", (await session.GetInstanceSettingsAsync(device.InstanceId)).DeviceName);
                list.OnPaneDisappearing();
            }
        }
    }
}
