/*
 * Shows a swipeable pager of picture files with a toolbar laid over its lower edge. Init creates
 * the pager from the platform's IImageViewPagerControl service and hooks its tap handler to
 * fullscreen. Init then builds the toolbar and the layout. CurrentFile follows the pager's index,
 * and an index change raises a change notification for Title.
 */
using System;
using System.Threading;
using Xamarin.Forms;
using MobileInterfaces;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using Mobile.Controls;
using SharedClasses;
using Mobile.Extensions;
using SharedClasses.Properties;
using Mobile.Controls.ToolbarControl;
using Mobile.Interfaces;

namespace Mobile.Views.Panes.DetailPanes.FileDetailPanes
{
    internal class PicturePreviewView : BaseFileDetailPane
    {
        /// <summary>
        /// Resolved once, when the class is first used, and shared by every instance.
        /// </summary>
        static IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

        IImageViewPagerControl previewImageView;

        internal PicturePreviewView(ISession session, Color backgroundColor, BaseViewModel parent) : base(session, backgroundColor, parent)
            
        {
        }

        /// <summary>
        /// Reads the node at the pager's current index, so it changes as the user swipes and needs
        /// Init to have run first.
        /// </summary>
        protected override FolderFileNodeViewModel CurrentFile {
            get {
                return previewImageView.Nodes[previewImageView.Index];
            }
        }

        internal void Init(int currentNodeIndex, FolderFileNodeViewModel[] allNodes)
        {
            previewImageView = DependencyResolver.Resolver.Resolve<IImageViewPagerControl>().Create(allNodes, currentNodeIndex, Session);
            previewImageView.View.VerticalOptions = LayoutOptions.FillAndExpand;
            previewImageView.View.HorizontalOptions = LayoutOptions.FillAndExpand;
            previewImageView.PropertyChanged += OnImageViewPagerPropertyChanged;


            previewImageView.TapHandler = FullscreenClicked;
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order. iOS
            // gets only Open; the other platforms also get Fullscreen.
            BuildToolbar(Device.OnPlatform(ToolbarButtonType.OpenButton, ToolbarButtonType.FullscreenButton | ToolbarButtonType.OpenButton, ToolbarButtonType.FullscreenButton | ToolbarButtonType.OpenButton));

            InitLayout();

        }

        void OnImageViewPagerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only an index change matters here; other pager property changes are ignored.
            if (e.PropertyName == "Index")
            {
                OnPropertyChanged("Title");
            }
        }
            
        void InitLayout()
		{
            var mainContainer = new AbsoluteLayout { Padding = 0d, VerticalOptions = LayoutOptions.FillAndExpand };
            Content = mainContainer;
            mainContainer.Children.Add(previewImageView.View);
            mainContainer.Children.Add(Toolbar.View);
            Toolbar.UpdateButtons();

		}

		/// <summary>
		/// The image gets the full width and the height minus the toolbar height. The toolbar
		/// starts 7 units higher than that and is 8 units taller, so it overlaps the image. For
		/// example, with height 600 and toolbar height 48, the image covers 0–552 and the toolbar
		/// covers 545–601.
		/// </summary>
		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			((View)Content).Layout(new Rectangle(x, y, width, height));
            AbsoluteLayout.SetLayoutBounds(previewImageView.View, new Rectangle(0d, 0d, width, height - metrics.ToolbarHeight));
            AbsoluteLayout.SetLayoutBounds(Toolbar.View, new Rectangle(0d, height - metrics.ToolbarHeight + 1d - 8d, width, metrics.ToolbarHeight + 8d));
			base.LayoutChildren(x, y, width, height);

		}

		protected override void OpenClicked()
		{
			// Runs on the main thread; any exception from opening the current picture is caught
			// and discarded.
			Device.BeginInvokeOnMainThread(async () => 
            {
                try
                {
                    await UserSession.GuiSession.OpenAsync(CurrentFile, Toolbar.OpenButton);
                }
                catch (Exception)
                {
                }
            });

		}
    }
}
