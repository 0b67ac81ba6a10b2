/*
 * Shows a master pane and an optional detail pane side by side in a horizontal stack layout. Init
 * must run first: it builds the layout, gets the master pane from a factory and binds the page
 * title to it. SetDetailView swaps in a new detail pane and unhooks the old one, and SetLayout
 * then lets the detail take the spare width and supply the title. When the detail's item is
 * deleted, the detail pane is removed and the master is refreshed. In fullscreen mode the master
 * and the navigation bar are hidden.
 */
using System;
using System.Linq;
using BaseServer.Core.Helper;
using Mobile.Controls.Pages;
using Mobile.Controls.Views;
using Mobile.Helper;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using Mobile.Views.Panes;
using Mobile.Views.Panes.DetailPanes;
using Mobile.Views.Panes.MasterPanes;
using SharedClasses;
using Xamarin.Forms;

namespace Mobile.Pages
{
    internal class TwoPaneLayoutPage: BaseContentPage, IDetailPaneViewHolder
    {
        /// <summary>
        /// Created in Init; the pane-swapping methods add to and remove from it, so they need Init
        /// to have run.
        /// </summary>
        private StackLayout layout;

        internal TwoPaneLayoutPage(ISession session)
            : base(session, string.Empty, true)
        {
        }

        /// <summary>
        /// The back button leaves selection mode first, then fullscreen, and only then falls
        /// through to normal page navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (SelectableCollection != null && SelectableCollection.SelectionModeActive)
            {
                SelectableCollection.ToggleSelectionMode();
                return true;
            }

            if (DetailView != null && DetailView.ShowFullscreen)
            {
                DetailView.ShowFullscreen = !DetailView.ShowFullscreen;
                return true;
            }

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Read through the master pane on each access, so it needs Init to have set MasterView.
        /// </summary>
        internal Mobile.ViewModels.SelectableCollection SelectableCollection
        {
            get
            {
                return MasterView.SelectableCollectionView().Items;
            }
        }

        /// <summary>
        /// Each pane's appearing hook is awaited in turn, master first. If the session has no
        /// running instance, a waiting page is pushed after both hooks finish.
        /// </summary>
        protected async override void OnAppearing()
        {
           base.OnAppearing();

           var onPaneAppearingListener = MasterView as IOnPaneAppearingListener;

           if (onPaneAppearingListener != null)
           {
               await onPaneAppearingListener.OnPaneAppearingAsync();
           }

           onPaneAppearingListener = DetailView as IOnPaneAppearingListener;

           if (onPaneAppearingListener != null)
           {
               await onPaneAppearingListener.OnPaneAppearingAsync();
           }

           if (!Session.IsInstanceRunning)
           {
               await Navigation.PushAsync(new WaitingForConnectionPage(Session));
           }
        }

        internal Mobile.Views.Panes.MasterPanes.MasterPane MasterView
        {
            get;
            set;
        }

        public Mobile.Views.Panes.DetailPanes.DetailPane DetailView
        {
            get;
            private set;
        }

        internal void Init(BaseViewModel parentMasterItem, string focusedNodeId = null)
        {
            var metrics = SharedClasses.DependencyResolver.Resolver.Resolve<IMetrics>();

            layout = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0),
                };

            Content = layout;

            if (parentMasterItem != null &&
                 !string.IsNullOrWhiteSpace(parentMasterItem.Title))
            {
                Title = parentMasterItem.Title;
            }

            MasterView = MasterPaneFactory.GetMasterPane(Session, parentMasterItem, focusedNodeId);

            // Caps the master at half the screen width. With an 800-dp screen and a preferred
            // width of 320, min(400, 320) gives 320; a 500-dp screen gives 250.
            MasterView.MinimumWidthRequest = Math.Min(SharedClasses.DependencyResolver.Resolver.Resolve<IMobileDeviceProperties>().ScreenWidthInDensityIndependentPixels / 2d,
                    metrics.PreferredMasterPaneWidth);

            MasterView.WidthRequest = MasterView.MinimumWidthRequest;
            MasterView.HorizontalOptions = LayoutOptions.FillAndExpand;

            layout.Children.Add(MasterView);

            // The title binds to the "Title" path of whatever pane is the current binding context,
            // so reassigning BindingContext in SetLayout changes the page title.
            this.SetBinding(TitleProperty, "Title");
            BindingContext = MasterView;
        }

        /// <summary>
        /// Unsubscribing first keeps a discarded pane from calling back into this page.
        /// </summary>
        private void RemoveDetailView()
        {
            if (DetailView != null)
            {
                DetailView.FullscreenModeChanged -= OnDetailViewFullscreenModeChanged;
                DetailView.ItemWasDeleted -= OnDetailViewItemDeleted;
                layout.Children.Remove(DetailView);
                DetailView = null;
            }
        }

        /// <summary>
        /// With no detail the master fills the row. With a detail, the master keeps its requested
        /// width and the detail expands into the rest.
        /// </summary>
        private void SetLayout()
        {
            if (DetailView == null)
            {
                MasterView.HorizontalOptions = LayoutOptions.FillAndExpand;
                BindingContext = MasterView;
            }
            else
            {
                BindingContext = DetailView;
                MasterView.HorizontalOptions = LayoutOptions.Fill;
                DetailView.HorizontalOptions = LayoutOptions.FillAndExpand;
            }
        }

        public void SetDetailView(Mobile.Views.Panes.DetailPanes.DetailPane newDetailview)
        {
            // The old pane is removed before the new one is subscribed and added, so the layout
            // holds at most one detail pane.
            GuiThread.ExecuteCustomAction(() =>{
                RemoveDetailView();

                DetailView = newDetailview;
                DetailView.FullscreenModeChanged += OnDetailViewFullscreenModeChanged;
                DetailView.ItemWasDeleted += OnDetailViewItemDeleted;

                layout.Children.Add(DetailView);
                SetLayout();
            });
        }

        /// <summary>
        /// Removal and relayout are handed to GuiThread, and the master refresh is then awaited.
        /// </summary>
        public async void OnDetailViewItemDeleted()
        {
            GuiThread.ExecuteCustomAction(() =>
            {
                RemoveDetailView();
                SetLayout();
            });
            await MasterView.ExecuteRefreshAsync();
        }

        /// <summary>
        /// Adapts the event signature to the parameterless overload.
        /// </summary>
        public void OnDetailViewItemDeleted(object sender, System.EventArgs e)
        {
            OnDetailViewItemDeleted();
        }

        private void OnDetailViewFullscreenModeChanged(object sender, System.EventArgs e)
        {
            // The navigation bar is hidden while the detail is fullscreen and shown again when it
            // leaves fullscreen.
            SharedClasses.DependencyResolver.Resolver.Resolve<INavigationBarController>().SetNavigationBarVisibilityForPage(this, !DetailView.ShowFullscreen);

            if (DetailView.ShowFullscreen) {
                GuiThread.ChangeVisibility(MasterView, false, null);
            } else {
                GuiThread.ChangeVisibility(MasterView, true, null);
            }
        }

        #region Navigation Disappearing

        /// <summary>
        /// Unlike appearing, only the master is notified unconditionally; the detail is notified
        /// only when one is shown.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MasterView.OnPaneDisappearing();

            if (DetailView != null)
            {
                DetailView.OnPaneDisappearing();
            }
        }

        #endregion
    }
}
