/*
 * A detail pane that previews a file in a web view. Init stores the node, builds a toolbar with an
 * open button, and lays out a z-ordered stack holding the browser and a spinner above the toolbar.
 * It then starts LoadFile on a thread-pool thread, which copies the file to a local temp file and
 * hides the spinner. After that, LoadFile either points the browser at the copy on the UI thread
 * or shows an error dialog when no filename comes back. Init must run before the pane is used,
 * because CurrentFile and the layout are set only there.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Mobile.Controls;
using Mobile.Controls.CustomWebView;
using Mobile.Extensions;
using Mobile.Helper;
using Mobile.Interfaces;
using Mobile.ViewModels;
using Mobile.Views.Panes.DetailPanes.FileDetailPanes.BaseClasses;
using MobileInterfaces;
using SharedClasses;
using BaseViewModel = Mobile.ViewModels.BaseViewModel;

namespace Mobile.Views.Panes.DetailPanes.FileDetailPanes
{
    class WebviewPreviewView : BaseFileDetailPane
    {
        string localTempFilename;
	    /// <summary>
	    /// Its token is handed to the temp-file copy, so the copy can be cancelled through this
	    /// source.
	    /// </summary>
	    readonly CancellationTokenSource cancellationTokenSource=new CancellationTokenSource();

        internal WebviewPreviewView(ISession session, Xamarin.Forms.Color backgroundColor, BaseViewModel parent) : base(session, backgroundColor, parent)
        {
        }

        /// <summary>
        /// The open button is built by the toolbar, but pressing it does nothing in this pane.
        /// </summary>
        protected override void OpenClicked()
        {
        }

	    Xamarin.Forms.ActivityIndicator activityIndicator;
        Mobile.Controls.CustomWebView.BaseUrlWebView browser;

        FolderFileNodeViewModel _currentFile;
	    protected override FolderFileNodeViewModel CurrentFile { get { return _currentFile; } }

        internal void Init(FolderFileNodeViewModel node)
	    {
            // This is set first because BuildToolbar, InitLayout and LoadFile all reach the node
            // through the CurrentFile override.
            _currentFile = node;
            BuildToolbar(ToolbarControl.ToolbarButtonType.OpenButton);
            InitLayout();
	    }

	    void InitLayout()
	    {
            var rootLayout=new Xamarin.Forms.StackLayout()
            {
                Padding = 0, 
                VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand, 
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand, 
                Spacing = 0
            };
            Content = rootLayout;

            var stack = new ZOrderedStackLayout()
            {
                VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand
            };
	        browser = new BaseUrlWebView()
	        {
                BackgroundColor = BackgroundColor
            };
            stack.AddView(browser);

            // The spinner that the stack creates is kept so that LoadFile can hide it when the
            // copy finishes.
            activityIndicator = stack.AddActivityIndicator();
            activityIndicator.IsEnabled = true;
            activityIndicator.IsRunning = true;
            activityIndicator.Color = BackgroundColor.TitleTextColorForThisBackground();
            rootLayout.Children.Add(stack);
	        rootLayout.Children.Add(Toolbar.View);
            // Buttons are refreshed only after the toolbar view has been added to the layout.
            Toolbar.UpdateButtons();
            // The copy runs off the calling thread so building the layout is not held up. Nothing
            // awaits the returned work.
            System.Threading.ThreadPool.QueueUserWorkItem(async unused => { await LoadFile(); });
        }

        async Task LoadFile()
        {
            localTempFilename = await CurrentFile.CopyToLocalTempFile(cancellationTokenSource.Token);
            // The spinner is hidden on both the success and failure paths, before the result is
            // checked.
            GuiThread.ChangeVisibility(activityIndicator, false);
            // A null or empty filename from the copy is treated as failure. The error dialog is
            // shown and the browser is left without a source.
            if (string.IsNullOrEmpty(localTempFilename))
            {
                DependencyResolver.Resolver.Resolve<MobileDependencyServices.IMessageDialog>().Display(Properties.TranslationGetter.Get("Error"), 
                        Properties.TranslationGetter.Get("Could not open the file"));
                return;
            }
            // Setting Source is routed through IUIThread because this method runs on a thread-pool
            // thread.
            DependencyResolver.Resolver.Resolve<MobileDependencyServices.IUIThread>().Invoke(() => { browser.Source = new CustomWebViewFileSource() { Filename = localTempFilename }; });
        }
    }
}
