/*
 * Shows a video file in a detail pane, with a video control placed above a toolbar. InitAsync
 * records the file, builds the platform's toolbar and then lays out the view, which fetches
 * storage access for the file before it creates the video control.
 */
using Mobile.Controls;
using Mobile.Controls.Buttons;
using Mobile.Controls.ToolbarControl;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using SharedClasses;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.Views.Panes.DetailPanes.FileDetailPanes
{
    sealed class VideoPreviewView : BaseFileDetailPane
    {
        private VideoViewControl videoView;

        protected override FolderFileNodeViewModel CurrentFile => file;
        private FolderFileNodeViewModel file;

        public VideoPreviewView(ISession session, BaseViewModel parent) : base(session, Color.Black, parent)
        {

        }

        internal async Task InitAsync(FolderFileNodeViewModel videofile)
        {
            // Stored first because CurrentFile, which the layout step uses, returns this field.
            this.file = videofile;

            // iOS gets no toolbar buttons, while Android and Windows Phone get the fullscreen and
            // open buttons.
            BuildToolbar(Device.OnPlatform(
                iOS: ToolbarButtonType.None,
                Android: ToolbarButtonType.FullscreenButton | ToolbarButtonType.OpenButton,
                WinPhone: ToolbarButtonType.FullscreenButton | ToolbarButtonType.OpenButton));

            await InitLayoutAsync();
        }

        private async Task InitLayoutAsync()
        {
            StackLayout stack = new StackLayout { Padding = 0, VerticalOptions = LayoutOptions.FillAndExpand, Spacing = 0 };
   
            // The empty stack is shown at once, while the storage access lookup below is awaited.
            this.Content = stack;

            var storageAccess = await Session.GetStorageAccessAsync(this.CurrentFile.Id);

            this.videoView = new VideoViewControl(Session, storageAccess)
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Command = new Command(FullscreenClicked)
            };
            stack.Children.Add(this.videoView);
            stack.Children.Add(Toolbar.View);

            Toolbar.UpdateButtons();
        }

        override protected void OpenClicked()
        {
            // Hands the video's Url to the external handler and passes along the open button's
            // view.
            DependencyResolver.Resolver.Resolve<IExternalFileHandler>().OpenUriExternal(videoView.Url, Toolbar.OpenButton.View);
        }
    }
}
