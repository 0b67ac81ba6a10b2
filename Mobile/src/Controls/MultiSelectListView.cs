/*
 * Shows a session's items in a ListView, with a resolved toolbar docked below it, and keeps the
 * list fresh by running a caller-supplied async update delegate. Init builds the collection,
 * toolbar, timer and layout and hands over the delegate. A System.Threading.Timer, driven by the
 * refresh mode and by OnAppearing/OnDisappearing, calls UpdateTimerCallback, which skips a tick
 * when inactive, logged out, already updating or recently updated. ForceUpdate waits its turn
 * instead. updateLock and lastUpdate are the state both paths share. ShowMsg turns server
 * responses into translated toasts on iOS or list headers elsewhere.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using BaseServer.TransportObjects.Datasets;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Responses;
using Mobile.Controls;
using Mobile.Extensions;
using Mobile.ViewModels;
using SharedClasses;
using Xamarin.Forms;
using FolderFileNodeViewModel = Mobile.ViewModels.FolderFileNodeViewModel;
using Mobile.Helper;
using ListHeaderView = Mobile.Controls.ListHeaderView;
using Mobile.Views.Panes.MasterPanes;
using Mobile.Styles;

namespace Mobile.Controls
{
    /// <summary>
    /// Lays out the list and the toolbar as children of a RelativeLayout. View returns the control
    /// itself so the ISelectableCollectionView interface can hand it to a page.
    /// </summary>
    internal class MultiSelectListView : RelativeLayout, ISelectableCollectionView, IDisposable
    {
        #region Fields

        private Mobile.MobileDependencyServices.IUIThread uiThread;
        private bool disposed = false;

        ListView _itemsView;
        /// <summary>
        /// Resolved once, when the type is first used, so IColors must already be registered with
        /// the resolver by then.
        /// </summary>
        readonly static Mobile.MobileDependencyServices.IColors colors = DependencyResolver.Resolver.Resolve<Mobile.MobileDependencyServices.IColors>();
        /// <summary>
        /// Async delegate that reloads Items. Both the timer callback and ForceUpdate await it
        /// while holding updateLock.
        /// </summary>
        Func<Task> _updateCollection;

        /// <summary>
        /// Set by Init. UpdateTimerCallback reads LoggedIn from it on every tick.
        /// </summary>
        Mobile.Interfaces.ISession session;

        #endregion

        /// <summary>
        /// Minimum gap in milliseconds between timer-driven updates. With the 1000 ms period used
        /// for RefreshMode.Regularly, a tick one second after an update is skipped (1000 &lt; 2000)
        /// and the next one runs, so updates happen about every two seconds at most.
        /// </summary>
        const int UpdateInterval = 2000;

        #region Constructor

        /// <summary>
        /// Only builds the ListView and resets the update state. Init does the rest and must run
        /// before the control is used.
        /// </summary>
        internal MultiSelectListView()
        {
            uiThread = DependencyResolver.Resolver.Resolve<Mobile.MobileDependencyServices.IUIThread>();
            _itemsView = new ListView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = colors.ItemBackgroundColor,
                HeaderTemplate = new DataTemplate(typeof(ListHeaderView))
            };
            // MinValue makes the first elapsed-time check far larger than UpdateInterval, so the
            // first update is never throttled.
            lastUpdate = DateTime.MinValue;
            // A single slot, so at most one update delegate runs at a time.
            updateLock = new SemaphoreSlim(1, 1);
            active = true;
        }

        #endregion
        #region Public properties and methods

        public View View
        {
            get { return this; }
        }

        public void ScrollTo(BaseViewModel item)
        {
            ItemsView.ScrollTo(item, ScrollToPosition.Center, true);
        }

        /// <param name="res">response from the server</param>
        /// <param name="fallbackMsg">Error msg displayed if response was ok, but didn't contain a error message</param>
        /// <returns>translated error msg</returns>
        static string ErrorMsg(TLAPIResponse res, String fallbackMsg)
        {
            // Known result codes map to fixed translated texts, and any other result uses the
            // server's Message. For example, an unlisted result with an empty Message falls back
            // to fallbackMsg, and so does a null response.
            String msg = null;
            if (res != null)
            {
                switch (res.Result)
                {
                    case SharedClasses.Defines.TLAPIResult.ACCESS_DENIED:
                        msg = SharedClasses.Properties.TranslationGetter.Get("Access denied");
                        break;
                    case SharedClasses.Defines.TLAPIResult.INVALID_SESSION:
                        msg = SharedClasses.Properties.TranslationGetter.Get("Authentication error - please sign off and sign in again");
                        break;
                    case SharedClasses.Defines.TLAPIResult.ANDROID_IS_OFFLINE:
                    case SharedClasses.Defines.TLAPIResult.IDENTIFICATION_NOT_FOUND:
                    case SharedClasses.Defines.TLAPIResult.INVALID_USER:
                    case SharedClasses.Defines.TLAPIResult.NOT_FOUND:
                    case SharedClasses.Defines.TLAPIResult.WRONG_SERVER:
                        msg = SharedClasses.Properties.TranslationGetter.Get("Start the Raldelix app on this device to connect to it.");
                        break;
                    default:
                        msg = res.Message;
                        break;
                }
            }
            if (String.IsNullOrEmpty(msg))
            {
                msg = fallbackMsg;
            }
            return msg;
        }

        /// <summary>
        /// Passes the tap, together with the whole Items collection, to the nearest MasterPane
        /// ancestor.
        /// </summary>
        async public Task OnItemTappedAsync(BaseViewModel item)
        {
            MasterPane parent = this.ParentView<MasterPane>();
            await parent.OnItemTappedAsync(item, this.Items);
        }

        /// <summary>
        /// Presents a toast msg if running on iOS or presents as 'header' within the list on other platforms
        /// </summary>
        /// <param name="response">response from the server</param>
        /// <param name="fallbackMsg">Error msg displayed if response was ok, but didn't contain a error message</param>
        internal void ShowMsg(TLAPIResponse response, String fallbackMsg)
        {
            // A non-null response is translated by ErrorMsg. A null response gets the fixed
            // device-not-accessible text, and fallbackMsg is not used.
            String msg;
            if (response != null)
            {
                msg = ErrorMsg(response, fallbackMsg);
                ShowMsg(msg);
            }
            else
            {
                if (response == null)
                {
                    msg = SharedClasses.Properties.TranslationGetter.Get("This device is not accessible. It could be switched off or not connected to the Internet right now. Try to wake up this device?");
                    ShowMsg(msg);
                }
            }
        }

        internal void ShowMsg(string msg)
        {
            // An empty message is replaced with the translated unknown-error text, so a blank
            // toast or header is never shown.
            if (String.IsNullOrEmpty(msg))
            {
                msg = SharedClasses.Properties.TranslationGetter.Get("Unknown error");
            }
            // The toast or header change runs on the UI thread, so this can be called from any
            // thread.
            uiThread.Invoke(() =>
            {
                if (Device.OS == TargetPlatform.iOS)
                {
                    DependencyResolver.Resolver.Resolve<Mobile.MobileDependencyServices.IToast>().ShowCenteredToastLong(msg);
                }
                else
                {
                    // A new header model replaces the current one, which also ends the loading
                    // state that Init sets on non-iOS platforms.
                    this.ItemsView.Header = new ListHeaderViewModel(){ Text = msg, IsLoading = false };
                }
            });
        }

        /// <summary>
        /// Removes a visible message from the list header.
        /// </summary>
        internal void HideErrorMsg()
        {
            // The header is swapped for an empty, non-loading one only when it is a
            // ListHeaderViewModel whose IsVisible is true. Any other header, including null, is
            // left alone.
            uiThread.Invoke(() =>
                {
                    var headerModel = ItemsView.Header as ListHeaderViewModel;
                    if (headerModel != null && headerModel.IsVisible)
                    {
                        this.ItemsView.Header = new ListHeaderViewModel() { Text = String.Empty, IsLoading = false };
                    }
                });
        }

        internal ListView ItemsView
        {
            get { return _itemsView; }
        }

        public Page ParentPage()
        {
            return ItemsView.ParentView<Page>();
        }

        internal Func<Task> UpdateCollection
        {
            get { return _updateCollection; }
            set
            {
                this._updateCollection = value;
                // Assigning the delegate also queues one callback on the thread pool. It runs an
                // immediate update only if the usual guards in UpdateTimerCallback allow it.
                System.Threading.ThreadPool.QueueUserWorkItem(UpdateTimerCallback);
            }
        }

        /// <summary>
        /// Force updating and wait for updating to finish
        /// </summary>
        /// <returns></returns>
        async public Task ForceUpdate()
        {
            // Unlike the timer path, this waits for a running update to finish instead of
            // skipping, then runs its own. Stamping lastUpdate afterwards makes timer ticks in the
            // next UpdateInterval skip. Does nothing when no delegate is set.
            if (UpdateCollection != null)
            {
                await updateLock.WaitAsync();
                try
                {
                    await UpdateCollection();
                    lastUpdate = DateTime.Now;
                }
                finally
                {
                    // Null once the control is disposed while the delegate ran.
                    updateLock?.Release();
                }
            }
        }

        void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Set first, so repeated Dispose calls do nothing.
                disposed = true;
                if (disposing)
                {
                    // Disposes and nulls both the timer and the semaphore, which the update path
                    // and OnAppearing/OnDisappearing rely on.
                    if (updateTimer != null)
                    {
                        updateTimer.Dispose();
                        updateTimer = null;
                    }
                    if (updateLock != null)
                    {
                        updateLock.Dispose();
                        updateLock = null;
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        internal int RowHeight
        {
            set { ItemsView.RowHeight = value; }
        }

        internal DataTemplate ItemTemplate
        {
            set { ItemsView.ItemTemplate = value; }
        }

        /// <summary>
        /// Created by Init and null until then.
        /// </summary>
        public SelectableCollection Items { get; private set; }

        /// <summary>
        /// Calls OnSelectionModeChangedAsync on each item's bound view without awaiting it. Items
        /// whose BoundView is null are skipped.
        /// </summary>
        public virtual void SetSelectionIconsVisible(bool visible)
        {
            foreach (var item in Items)
            {
                if (item.BoundView != null)
                {
                    item.BoundView.OnSelectionModeChangedAsync(visible);
                }
            }
        }

        internal void ShowHint(string hint, ICommand onTapped)
        {
            // The hint is only shown on non-iOS platforms. On iOS the call does nothing.
            if (Device.OS != TargetPlatform.iOS)
            {
                var metrics = SharedClasses.DependencyResolver.Resolver.Resolve<Mobile.MobileDependencyServices.IMetrics>();
                Label hintLabel = new Label()
                {
                    TextColor = colors.HintColor,
                    YAlign = TextAlignment.Center,
                    XAlign = TextAlignment.Start,
                    BackgroundColor = Color.Transparent,
                    FontSize = FontSizes.VeryLarge,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Text = hint,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill,
                    GestureRecognizers = { new TapGestureRecognizer() { Command = onTapped } }
                };
                ContentView hintLayout = new ContentView()
                {
                    VerticalOptions = LayoutOptions.End,
                    Padding = new Thickness(metrics.ListTextX, metrics.DefaultPadding, metrics.DefaultPadding, metrics.DefaultPadding),
                    Content = hintLabel
                };
                // The label and its container are built on the calling thread, but the footer is
                // assigned on the UI thread.
                uiThread.Invoke(() =>
                    {
                        this.ItemsView.Footer = hintLayout;
                    });
            }
        }

        #region Init Empty Rows


        FolderFileNodeViewModel ParentItem
        {
            get;
            set;
        }

        /// <summary>
        /// OnAppearing, OnDisappearing, Refreshing and the timer callback all rely on Items,
        /// session and updateTimer, which are set here, so this must run first.
        /// </summary>
        internal void Init(Mobile.Interfaces.ISession curSession, Func<Task> updateCollection, FolderFileNodeViewModel parentItem, Mobile.Controls.ToolbarControl.ToolbarButtonType toolbarButtons, string focusedNodeId)
        {
            this.session = curSession;
            var metrics = SharedClasses.DependencyResolver.Resolver.Resolve<Mobile.MobileDependencyServices.IMetrics>();

            this.BackgroundColor = colors.ItemBackgroundColor;
            this.Padding = 0;
            this.VerticalOptions = LayoutOptions.StartAndExpand;

            // The collection receives focusedNodeId, and selection mode starts switched off.
            this.Items = new SelectableCollection(this, focusedNodeId);

            this.Toolbar = DependencyResolver.Resolver.Resolve<Mobile.MobileDependencyServices.IToolbarControl>();
            this.Toolbar.View.VerticalOptions = LayoutOptions.End;
            this.Toolbar.Init(curSession, toolbarButtons);

            this.Items.SetSelectionMode(false);
            ItemsView.ItemsSource = this.Items;

            // On non-iOS platforms, the header shows a loading state until a later ShowMsg call
            // replaces it.
            if (Device.OS != TargetPlatform.iOS)
            {
                // Set to loading state until first update is done.
                GuiThread.ExecuteCustomAction(() => this.ItemsView.Header = new ListHeaderViewModel() { Text = String.Empty, IsLoading = true });
            }

            // A timer created with only a callback starts stopped. OnAppearing or the Refreshing
            // setter starts it through UpdateTimer.
            updateTimer = new Timer(UpdateTimerCallback);
            ParentItem = parentItem;

            // Assigned after session is set, because the setter immediately queues an
            // UpdateTimerCallback that reads session.LoggedIn.
            this.UpdateCollection = updateCollection;

            ItemsView.HorizontalOptions = LayoutOptions.Fill;
            ItemsView.HasUnevenRows = false;

            ItemsView.ItemTapped += OnItemTapped;

            // The list fills the parent's width and its height minus the toolbar height.
            this.Children.Add
            (
                ItemsView,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((p) => p.Width),
                Constraint.RelativeToParent((p) => p.Bounds.Height - metrics.ToolbarHeight)
            );

            var toolbar = Toolbar.View;
            // Worked example: with a parent height of 600 and ToolbarHeight 50, the toolbar starts
            // at 600 - 50 + 1 - 8 = 543 and is 58 high. It therefore overlaps the bottom 7 units
            // of the 550-high list and ends one unit below the parent.
            this.Children.Add
            (
                toolbar,
                Constraint.Constant(0),
                Constraint.RelativeToParent((p) => p.Height - metrics.ToolbarHeight + 1 - 8),
                Constraint.RelativeToParent((p) => p.Width),
                Constraint.Constant(metrics.ToolbarHeight + 8)
            );
        }

        public Mobile.MobileDependencyServices.IToolbarControl Toolbar
        {
            get;
            private set;
        }

        /// <summary>
        /// Static handler: it reaches the owning control through the tapped item's Collection
        /// rather than through sender, and ignores items that are not BaseViewModel.
        /// </summary>
        private static async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as BaseViewModel;
            if (item != null)
            {
                await item.Collection.OnItemTappedAsync(item);
            }
        }

        #endregion

        #region Update

        public void OnAppearing()
        {
            // Re-enables updates, re-applies the collection's current selection mode, and restarts
            // the timer according to the refresh mode.
            active = true;
            Items.SetSelectionMode(Items.SelectionModeActive);
            UpdateTimer();
        }

        public void OnDisappearing()
        {
            // Clearing active makes any tick or queued callback that still fires return early. The
            // timer is stopped as well.
            active = false;
            updateTimer.Change(Timeout.Infinite, Timeout.Infinite);
            Items.ViewDisappearing();
        }

        void UpdateTimer()
        {
            // A due time of 0 fires the first tick at once. Once fires a single tick, while
            // Regularly repeats every 1000 ms, and UpdateInterval then throttles those ticks.
            switch (_refreshing)
            {
                case RefreshMode.Never:
                    updateTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    break;
                case RefreshMode.Once:
                    updateTimer.Change(0, Timeout.Infinite);
                    break;
                case RefreshMode.Regularly:
                    updateTimer.Change(0, 1000);
                    break;
            }
        }

        async void UpdateTimerCallback(object state)
        {
            // Runs on a thread-pool thread, from the timer or from the UpdateCollection setter.
            // Any failing guard drops this tick without retrying it.
            if (UpdateCollection != null)
            {
                // Only update when necessary
                if (_refreshing == RefreshMode.Never)
                    return;
                if (!session.LoggedIn)
                    return;
                if (!active)
                    return;
                // Only one update at a time. Skip updates when the last is still in progress.
                if (updateLock.CurrentCount == 0)
                    return;
                // Don't update if last update was recent
                if (DateTime.Now.Subtract(lastUpdate).TotalMilliseconds < UpdateInterval)
                    return;

                // The CurrentCount check and this wait are separate steps. If ForceUpdate takes
                // the lock in between, this call waits for it instead of skipping.
                await updateLock.WaitAsync();
                try
                {
                    await UpdateCollection();
                    // Stamped after the delegate finishes, so the 2000 ms gap is measured from the end
                    // of an update.
                    lastUpdate = DateTime.Now;
                }
                catch (Exception ex)
                {
                    // A failed update is dropped like a skipped tick.
                    Logging.LogError(ex);
                }
                finally
                {
                    // Null once the control is disposed while the delegate ran.
                    updateLock?.Release();
                }
            }
        }

        DateTime lastUpdate;
        SemaphoreSlim updateLock;
        Timer updateTimer;
        bool active;

        #endregion

        #region RefreshMode
        RefreshMode
            _refreshing;

        internal RefreshMode Refreshing
        {
            set
            {
                // A new mode takes effect at once through UpdateTimer, which needs the timer that
                // Init creates.
                _refreshing = value;
                UpdateTimer();
            }
        }
        #endregion

    }
}
