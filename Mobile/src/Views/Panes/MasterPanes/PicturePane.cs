/*
 * Shows a camera-roll folder as a horizontal strip of month buttons above a picture grid, with a
 * toolbar along the bottom. The constructor creates the grid holder and month strip, and Init must
 * run next: it builds the toolbar, assembles an AbsoluteLayout and starts loading the months that
 * have photos on a thread-pool thread. The month loader rebuilds the buttons on the GUI thread and
 * runs their commands. LoadPicturesAsync fetches one month, replaces the grid and sets the
 * selection-view items. Members that read pictureGrid or Toolbar assume Init and at least one
 * successful picture load have already run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.Properties;

using Xamarin.Forms;

using Mobile.Interfaces;
using Mobile.ViewModels;
using Mobile.Controls;
using Mobile.Extensions;
using Mobile.Helper;
using Mobile.Pages;

namespace Mobile.Views.Panes.MasterPanes
{
    class PicturePane : MasterPane, ISelectableCollectionView
    {
        #region Private
        private static readonly MobileDependencyServices.IColors colors = DependencyResolver.Resolver.Resolve<MobileDependencyServices.IColors>();
        private static MobileDependencyServices.IMetrics metrics = DependencyResolver.Resolver.Resolve<MobileDependencyServices.IMetrics>();

        private ScrollView monthButtons;
        private MobileDependencyServices.IToolbarControl _toolbar;
        private PictureGridView pictureGrid;
        private readonly ContentView pictureGridHolder;
        private readonly StackLayout monthSelection;
        /// <summary>
        /// Backing field for ActiveButton; assign through the property so the old and new buttons
        /// are recolored.
        /// </summary>
        internal MonthButton _activeButton;
        /// <summary>
        /// Set in Init to the primary color and shared by the month strip, each MonthButton and the
        /// inactive text color.
        /// </summary>
        private Color backgroundColor;

        /// <summary>
        /// Show the dummy-view that says no pictures are found.
        /// </summary>
        private void ShowNoPicturesView()
        {
            pictureGridHolder.Content = ListHeaderView.FromModel(new ListHeaderViewModel()
            {
                Text = TranslationGetter.Get("No pictures found"),
                IsLoading = false
            });
        }

        /// <summary>
        /// Show the grid with pictures.
        /// </summary>
        private void ShowPicturesGrid()
        {
            pictureGridHolder.Content = pictureGrid;
        }

        #endregion Private



        #region Other Implementations of ISelectableCollectionView

        /// <summary>
        /// Get this view interface from the implementing view.
        /// </summary>
        public View View
        {
            get
            {
                return this;
            }
        }


        public void ScrollTo(BaseViewModel item)
        {

        }

        public void SetSelectionIconsVisible(bool visible)
        {
            // Assumes pictureGrid exists; items whose view is not bound yet are skipped.
            foreach (var item in pictureGrid.Items)
            {
                if (item.BoundView != null)
                    item.BoundView.OnSelectionModeChangedAsync(visible, 250);
            }
        }

        /// <summary>
        /// Hands the tap to the MasterPane found through ParentView, passing the whole month's
        /// items so the detail view can step through them in sequence.
        /// </summary>
        public async Task OnItemTappedAsync(BaseViewModel item)
        {
            var parent = this.ParentView<MasterPane>();

            await parent.OnItemTappedAsync(item, pictureGrid.Items);
        }

        public SelectableCollection Items
        {
            get 
            {
                // Stays null until the first successful LoadPicturesAsync creates a grid.
                if (pictureGrid != null)
                {
                    return pictureGrid.Items;
                }
                return null;
            }
        }

        public Page ParentPage()
        {
            return this.ParentView<Page>();
        }

        public void OnAppearing()
        {
        }

        public void OnDisappearing()
        {
        }

        /// <summary>
        /// Get the view as selectable collection view interface (also implemented by MasterPane).
        /// </summary>
        /// <returns>this or null.</returns>
        internal override ISelectableCollectionView SelectableCollectionView()
        {
            return this;
        }

        #endregion Other Implementations of ISelectableCollectionView

        #region internal methods

        /// <summary>
        /// Execute the refresh.
        /// </summary>
        /// <returns>A task to wait on.</returns>
        internal override async Task ExecuteRefreshAsync()
        {
            await LoadMonthsWithPhotosAsync();
        }



        /// <summary>
        /// Do the layout.
        /// </summary>
        /// <param name="x">Left coordinate.</param>
        /// <param name="y">Top coordinate.</param>
        /// <param name="width">Width available.</param>
        /// <param name="height">Height available.</param>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            // The AbsoluteLayout flags set in Init make only the width proportional, so width 1.0
            // means full width while x, y and height are absolute units.
            Content.Layout(new Rectangle(x, y, width, height));

            AbsoluteLayout.SetLayoutBounds(monthButtons,
                new Rectangle(0, 0, 1.0, metrics.TwoLineCellHeight));

            // The grid fills the space between the month strip and the toolbar; with height 600,
            // TwoLineCellHeight 60 and ToolbarHeight 50 it starts at 60 and is 490 high, ending at
            // 550.
            AbsoluteLayout.SetLayoutBounds(pictureGridHolder,
                new Rectangle(0, metrics.TwoLineCellHeight, 1.0, height - metrics.ToolbarHeight - metrics.TwoLineCellHeight));

            // With the same numbers the toolbar starts at 543 and is 58 high, so it overlaps the
            // grid's bottom by 7 units and reaches 1 unit past the pane.
            AbsoluteLayout.SetLayoutBounds(Toolbar.View,
                new Rectangle(0, height - metrics.ToolbarHeight + 1 - 8, 1.0, metrics.ToolbarHeight + 8));

            base.LayoutChildren(x, y, width, height);
        }

        #endregion internal methods


        #region public overridden properties

        public override string Title
        {
            get
            {
                return TranslationGetter.Get("Photos");
            }
        }

        #endregion


        #region Internal

        /// <summary>
        /// Get the tool-bar.
        /// </summary>
        public MobileDependencyServices.IToolbarControl Toolbar
        {
            get
            {
                return _toolbar;
            }
        }


        /// <summary>
        /// When the pane goes away.
        /// </summary>
        internal override void OnPaneDisappearing()
        {
            base.OnPaneDisappearing();

            if (pictureGrid != null)
            {
                // Tells the current items the view is going away; a later load replaces the grid
                // the same way.
                pictureGrid.Items.ViewDisappearing();
            }
        }

        /// <summary>
        /// Get/set the active button (that has accent-colored text).
        /// </summary>
        internal MonthButton ActiveButton
        {
            get
            {
                return _activeButton;
            }
            set
            {
                if (_activeButton != null)
                {
                    // The button being replaced goes back to the title text color that suits the
                    // strip background.
                    _activeButton.TextColor = backgroundColor.TitleTextColorForThisBackground();
                }

                _activeButton = value;
                if (_activeButton != null)
                {
                    _activeButton.TextColor = colors.AccentColor;
                }
            }
        }

        /// <summary>
        /// Get my view-model.
        /// </summary>
        private FolderFileNodeViewModel CameraRollFolder
        {
            get
            {
                // The constructor only accepts a FolderFileNodeViewModel, so this cast yields that
                // folder unless null was passed in.
                return ParentItem as FolderFileNodeViewModel;
            }
        }

        /// <summary>
        /// Build the toolbar.
        /// </summary>
        private void BuildToolbar()
        {
            // Buttons are: Delete, Favorite, Share and Copy
            ToolbarControl.ToolbarButtonType buttons =
                ToolbarControl.ToolbarButtonType.DeleteButton |
                ToolbarControl.ToolbarButtonType.AddFavoriteButton |
                ToolbarControl.ToolbarButtonType.ShareButton |
                ToolbarControl.ToolbarButtonType.CopyButton;
            
            // The toolbar comes from the dependency resolver, so its concrete type is
            // platform-specific; Init then enables the four button types.
            _toolbar = DependencyResolver.Resolver.Resolve<MobileDependencyServices.IToolbarControl>();
            _toolbar.Init(Session, buttons);
            _toolbar.View.VerticalOptions = LayoutOptions.End;
        }

        /// <summary>
        /// Parametrized constructor.
        /// </summary>
        /// <param name="cameraRollFolder">The camera roll folder.</param>
        /// <param name="session">The session to use.</param>
        public PicturePane(FolderFileNodeViewModel cameraRollFolder, ISession session) : base(cameraRollFolder, session)
        {
            // These two fields are readonly, so they must be created here; the rest of the view
            // tree waits for Init.
            pictureGridHolder = new ContentView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Build the content
            monthSelection = new StackLayout()
            {
                Spacing = metrics.DefaultSpacing,
                Padding = new Thickness(metrics.DefaultSpacing, 0, metrics.DefaultSpacing, 0),
                Orientation = StackOrientation.Horizontal,
                HeightRequest = metrics.TwoLineCellHeight
            };

        }

        /// <summary>
        /// Initialize this view.
        /// </summary>
        internal void Init()
        {
            backgroundColor = colors.PrimaryColor;
            
            // Build tool-bar
            BuildToolbar();

            VerticalOptions = LayoutOptions.FillAndExpand;

            var bg = new AbsoluteLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0
            };

            // Wrapping the month strip in a horizontal ScrollView lets any number of month buttons
            // scroll sideways.
            monthButtons = new ScrollView {Orientation = ScrollOrientation.Horizontal, Content = monthSelection, BackgroundColor = backgroundColor};
            AbsoluteLayout.SetLayoutFlags(monthButtons,
                AbsoluteLayoutFlags.WidthProportional);
            bg.Children.Add(monthButtons);

            AbsoluteLayout.SetLayoutFlags(pictureGridHolder,
                AbsoluteLayoutFlags.WidthProportional);
            bg.Children.Add(pictureGridHolder);


            AbsoluteLayout.SetLayoutFlags(Toolbar.View,
                AbsoluteLayoutFlags.WidthProportional);
            bg.Children.Add(Toolbar.View);

            // Toolbar.View is added last, so it sits above the grid holder where their bounds
            // overlap.
            Content = bg;

            Toolbar.UpdateButtons();

             // The month query runs off the calling thread so Init returns at once;
             // LoadMonthsWithPhotosAsync moves its UI work to the GUI thread itself.
             ThreadPool.QueueUserWorkItem(async (_) =>
            {
                await LoadMonthsWithPhotosAsync();
            });
        }



        /// <summary>
        /// Load the list of all months with photos or videos in my camera roll.
        /// </summary>
        /// <returns>Task to wait on.</returns>
        private async Task LoadMonthsWithPhotosAsync()
        {
            var monthList = await Session.GetMonthsWithPhotosSortedAsync(CameraRollFolder.InstanceId);

            SortedDictionary<int, SortedDictionary<int, int>> yearMonths;

            // A null, failed or empty reply is replaced by a single entry for the current month of
            // the current year with count zero, so the strip always gets at least one button.
            if (monthList == null || monthList.Result != TLAPIResult.Success || monthList.DoubleIndexDictionary == null || monthList.DoubleIndexDictionary.Count == 0)
            {
                SortedDictionary<int, int> months = new SortedDictionary<int, int>();
                months.Add(DateTime.Now.Month, 0);
                yearMonths = new SortedDictionary<int, SortedDictionary<int, int>>();
                yearMonths.Add(DateTime.Now.Year, months);
            }
            else
            {
                yearMonths = monthList.DoubleIndexDictionary;
            }

            Mobile.Helper.GuiThread.ExecuteCustomAction(() =>
            {
                // Old buttons are removed first, so a refresh rebuilds the strip instead of
                // appending to it.
                monthSelection.Children.Clear();

                MonthButton activeButton = null;
                MonthButton latestButton = null;

                // Both dictionaries are sorted ascending, so buttons run from the oldest year and
                // month to the newest.
                foreach (var yearMonth in yearMonths.Keys)
                {
                    foreach (var month in yearMonths[yearMonth].Keys)
                    {
                        var monthButton = new MonthButton(yearMonth, month, yearMonths[yearMonth][month], backgroundColor);

                        monthSelection.Children.Add(monthButton);

                        // latestButton is null only on the first pass, so activeButton ends as the
                        // oldest month and latestButton as the newest; with 2023-11 and 2024-01
                        // those are 2023-11 and 2024-01.
                        if (latestButton == null)
                        {
                            activeButton = monthButton;
                        }

                        latestButton = monthButton;
                    }
                }

                if (activeButton != null)
                {
                    activeButton.Command.Execute(null);
                }

                // If a grid already exists and holds fewer than two items, the newest month's
                // command is also run.
                if (pictureGrid != null && pictureGrid.Items.Count < 2 && latestButton != null)
                {
                    latestButton.Command.Execute(null);
                }
            });
        }

        /// <summary>
        /// Force the grid to update from the cloud.
        /// </summary>
        /// <returns>Task to wait on.</returns>
        public async Task ForceUpdate()
        {
            // Reloads the month of the current ActiveButton, which must already be set.
            await LoadPicturesAsync(ActiveButton.Year, ActiveButton.Month);
        }

        /// <summary>
        /// Load the pictures and videos for the specified month into the grid.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="month">The month</param>
        /// <returns>A task to wait on.</returns>
        internal async Task LoadPicturesAsync(int year, int month)
        {
            var photosOfMonth = await Session.GetPhotosByMonthAsync(CameraRollFolder.InstanceId, year, month);

            // On a null or failed reply the existing grid stays unchanged; only the toolbar is
            // refreshed below.
            if (photosOfMonth != null && photosOfMonth.Result == TLAPIResult.Success && photosOfMonth.ResultList != null)
            {
                SelectableCollection photoList = new SelectableCollection(this);
                // Items are listed newest-updated first within the month.
                foreach (var item in photosOfMonth.ResultList.OrderByDescending(p => p.UpdatedAt))
                {
                    // Each view-model gets the list it belongs to, and the list gets this pane as
                    // its view.
                    photoList.Add(new FolderFileNodeViewModel(Session, item, photoList));
                }

                if (pictureGrid != null)
                {
                    // The outgoing grid's items are told the view is disappearing before they are
                    // replaced.
                    pictureGrid.Items.ViewDisappearing();
                }

                pictureGrid = new PictureGridView(photoList, Session);
                // Only the content swap goes through the GUI thread, because this method can run
                // on a thread-pool thread.
                GuiThread.ExecuteCustomAction(ShowPicturesGrid);

                // Connects the new items to the folder-node collection helper together with this
                // pane, the camera-roll folder and the session.
                Views.Helper.FolderFileNodeCollectionViewHelper.AddFolderFileNodeCollectionViewHelper(pictureGrid.Items, this, CameraRollFolder, Session);
            }

            // The toolbar is refreshed whether or not the load succeeded.
            Toolbar.UpdateButtons();
        }

        #endregion
    }
}
