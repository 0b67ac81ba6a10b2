/*
 * Builds a full-screen list of device entries over a half-transparent background image, starts it
 * with an entry for the local device, then fills it from the children of the server's root folder.
 * The list calls UpdateCollectionView as its update callback. Pull-to-refresh and returning from
 * the settings page both go through ExecuteRefreshAsync, which clears the session's instance cache
 * before forcing that update. Init must run before the other members, since nearly all of them use
 * listView without a null check. The settings toolbar button is shown, and acts, only when exactly
 * one device is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using Mobile.Controls;
using Mobile.Extensions;
using Mobile.Helper;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using Mobile.Views.Cells;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.DependencyServices;
using SharedClasses.Helper;
using SharedClasses.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Mobile.Views.Panes.MasterPanes
{
    internal class DeviceListView : MasterPane, IDisposable, IOnPaneAppearingListener
    {
        private bool disposed;
        private RelativeLayout layout;
        private Image bgImage;
        /// <summary>
        /// Set after the instance settings page is opened so that the next appearance refreshes; it
        /// is cleared before refreshing, so this happens once per visit.
        /// </summary>
        private bool reloadOnReappearing;
        private MultiSelectListView listView;

        internal DeviceListView(ISession session)
            : base(null, session)
        {
        }

        internal override ISelectableCollectionView SelectableCollectionView()
        {
            return this.listView;
        }

        /// <summary>
        /// The finalizer passes false, so listView is disposed only on an explicit Dispose call.
        /// The disposed flag turns repeated calls into no-ops.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
                return;

            disposed = true;

            if (disposing && listView != null)
            {
                listView.Dispose();
                listView = null;
            }
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~DeviceListView()
        {
            Dispose(false);
        }

        public override string Title
        {
            get { return TranslationGetter.Get("Raldelix"); }
        }

        public async Task UpdateCollectionView()
        {
            // The empty path requests the root level; each child returned there becomes one device
            // row.
            var resp = await Session.GetFolderChildrenAsync(string.Empty);

            // The spinner stops on any non-null reply, errors included. A null reply leaves it
            // running and falls through to the error message.
            if (resp != null)
                GuiThread.ExecuteCustomAction(StopRefreshIndicator);

            if (resp != null && resp.Result == TLAPIResult.ok)
            {
                // An empty successful list returns before items are touched, so the local entry
                // and any earlier rows stay, and no error message is hidden.
                if (resp.ResultList == null || !resp.ResultList.Any())
                    return;

                List<FolderFileNode> result = resp.ResultList.ToList();

                if (result == null || result.Count <= 0)
                    return;

                listView.HideErrorMsg();

                // Rows are added between the begin and commit calls, so the list is updated as one
                // batch.
                listView.Items.BatchBeginCompleteList();

                foreach (var fileNode in result)
                {
                    listView.Items.AddItem(new InstanceInfoViewModel(Session, fileNode));
                }

                listView.Items.BatchCommitItems();

                // A single result, for example only this phone, shows a hint that offers adding
                // another computer.
                if(result.Count == 1)
                    listView.ShowHint("+ " + TranslationGetter.Get("Add your computer"), new Command(AddYourComputerClicked));
            }
            else
            {
                // Reached when the reply is null or not ok; resp is passed as it is, even when
                // null.
                listView.ShowMsg(resp, TranslationGetter.Get("Could not connect to server."));
            }
        }

        private void AddYourComputerClicked()
        {
            this.ParentView<Page>().DisplayAlert(TranslationGetter.Get("Add your computer"),
                TranslationGetter.Get("Raldelix gets cooler if you install it on all your computers, servers and devices. Visit www.raldelix.com to download it for your PC."),
                TranslationGetter.Get("OK"));
        }

        internal void Init()
        {
            IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

            var toolbarButtonTypes = ToolbarControl.ToolbarButtonType.InstanceSettingsButton;

            // 
            // Now we create lists with headers and some stuff
            // 
            listView = new MultiSelectListView
            {
                RowHeight = metrics.TwoLineCellHeight,
                ItemTemplate = new DataTemplate(typeof(DeviceCell))
            };
            // UpdateCollectionView is handed to the list as its update callback.
            listView.Init(Session, UpdateCollectionView, null, toolbarButtonTypes, null);
            listView.ItemsView.IsPullToRefreshEnabled = true;
            listView.ItemsView.RefreshCommand = new Command(async () => await ExecuteRefreshAsync()); // new Command works on main thread when associated with a view
            // The spinner starts on and is turned off by StopRefreshIndicator once the first reply
            // arrives.
            listView.ItemsView.IsRefreshing = true;

            layout = new RelativeLayout();
            bgImage = new Image
            {
                Aspect = Aspect.AspectFill,
                Opacity = 0.5,
            };
            // The image is added before the list, so it lies underneath it at half opacity, and
            // both fill the parent.
            layout.Children.Add(
                bgImage,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(p => p.Width),
                Constraint.RelativeToParent(p => p.Height));

            // The image source is set in the callback whenever the resource has loaded.
            Session.ResourceLoader.GetResourceImageSource("background.jpg", s => { this.bgImage.Source = s; });

            layout.Children.Add(
                listView,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(p => p.Width),
                Constraint.RelativeToParent(p => p.Height));

            Content = layout;

            if(listView.Toolbar.SettingsButton != null)
            {
                listView.Toolbar.SettingsButton.Command = new Command(InstanceSettingsClicked);
                // The method itself is passed, not its current result, so visibility follows the
                // current selection.
                listView.Toolbar.SettingsButton.ShouldBeVisible = ShowSettingsBn;
            }

            // Create item for local device
            if(Session.LocalInstance != null)
            {
                // Built on the client from the session's local id in "N" format (32 hex digits, no
                // hyphens), marked online and as the user's own instance.
                FolderFileNode folderFileNode = new FolderFileNode(Session.LocalInstanceId.ToString("N"))
                    {
                        Title = OSHelper.GetMachineName(),
                        OS = OSHelper.GetCurrentOS(),
                        IsOnline = true,
                        OwnerName = String.Empty,
                        IsMyInstance = true,
                    };

                listView.Items.BatchBeginItems();
                listView.Items.AddItem(new InstanceInfoViewModel(Session, folderFileNode));
                listView.Items.BatchCommitItems();
            }

            // Runs after the settings button is wired and the local entry is added.
            listView.Toolbar.UpdateButtons();
            listView.Refreshing = RefreshMode.Regularly;
        }

        private bool ShowSettingsBn()
        {
            return listView.Items.SelectedItems<InstanceInfoViewModel>().Count() == 1;
        }

        private void InstanceSettingsClicked()
        {
            InstanceInfoViewModel[] viewModels = listView.Items.SelectedItems<InstanceInfoViewModel>();

            // Checked again because the selection can change between showing the button and
            // running the command.
            if (viewModels.Count() == 1)
            {
                var instance = viewModels.First();

                PageFactory.ShowInstanceSettingsPage(Session, instance);
                reloadOnReappearing = true;
            }
        }

        internal override void OnPaneDisappearing()
        {
            base.OnPaneDisappearing();
            listView.OnDisappearing();
        }

        public async Task OnPaneAppearingAsync()
        {
            // The list's OnAppearing runs on a thread-pool thread and is awaited before any
            // reload.
            await Task.Run(() => listView.OnAppearing());

            if (reloadOnReappearing)
            {
                reloadOnReappearing = false;
                await this.ExecuteRefreshAsync();
            }
        }

        internal async override Task ExecuteRefreshAsync()
        {
            // The cache is cleared first so that the forced update does not reuse cached instance
            // info.
            Session.ClearInstancesInfoCacheForUser();
            await listView.ForceUpdate();
            // Reset on the GUI thread after the update, which also stops the spinner when
            // UpdateCollectionView received a null reply.
            GuiThread.ExecuteCustomAction(StopRefreshIndicatorAfterRefresh);
        }

        private void StopRefreshIndicator()
        {
            this.listView.ItemsView.IsRefreshing = false;
        }
        private void StopRefreshIndicatorAfterRefresh()
        {
            this.listView.ItemsView.IsRefreshing = false;
        }
    }
}
