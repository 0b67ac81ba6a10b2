/*
 * Detail pane that shows a PDF file. Init stores the file, builds the toolbar, and lays out a PDF
 * control with a busy indicator over it and the toolbar below. Loading runs on a thread-pool item:
 * the file's storage node is resolved, a physical node's real path is used directly, and any other
 * node is first copied to a local temp file. Once a path is known, the indicator is hidden and the
 * path is set on the PDF control on the UI thread; an empty path or an exception shows an error
 * dialog instead. Tapping the PDF toggles full screen.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Forms;

using SharedClasses;
using BaseServer.Core.SAL;

using Mobile.Controls.ToolbarControl;
using Mobile.Extensions;
using Mobile.Interfaces;
using Mobile.ViewModels;

namespace Mobile.Views.Panes.DetailPanes.FileDetailPanes
{
    internal class AndroidPDFView: BaseFileDetailPane
    {
        private FolderFileNodeViewModel _currentFile;
        /// <summary>
        /// Null until Init sets it.
        /// </summary>
        protected override FolderFileNodeViewModel CurrentFile
        {
            get
            {
                return _currentFile;
            }
        }

        private Controls.PdfControl pdfControl;

        private ActivityIndicator activityIndicator;

        /// <summary>
        /// Its token is passed to the temp-file copy in LoadFile.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        internal AndroidPDFView(ISession session, Color backgroundColor, ViewModels.BaseViewModel parent)
        : base(session, backgroundColor, parent)
        {
        }

        /// <summary>
        /// Sets the current file before InitLayout, because InitLayout starts the load that reads
        /// CurrentFile.
        /// </summary>
        internal void Init(FolderFileNodeViewModel node)
        {
            _currentFile = node;
            
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // iOS gets only the Open button and the others also get Fullscreen.
            BuildToolbar(Device.OnPlatform(ToolbarButtonType.OpenButton, ToolbarButtonType.FullscreenButton | ToolbarButtonType.OpenButton, ToolbarButtonType.FullscreenButton | ToolbarButtonType.OpenButton));

            InitLayout();
        }
        
        private void OnPdfTapped()
        {
            // Flipped on every tap through the PdfControl's TapHandler.
            ShowFullscreen = !ShowFullscreen;
        }
        
        private void InitLayout()
        {
            var stackLayout = new StackLayout()
            {
                Padding = 0.0F,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0.0F
            };
            // Content is the outer vertical stack. The z-ordered layout is added first and the
            // toolbar view after it, so the toolbar sits below the PDF.
            Content = stackLayout;

            var zOrderedStackLayout = new Mobile.Controls.ZOrderedStackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            
            pdfControl = new Controls.PdfControl() { TapHandler = OnPdfTapped };
            zOrderedStackLayout.AddView(pdfControl);
            
            // The indicator is added after the PDF control in the same z-ordered layout, and stays
            // enabled and running until loading ends.
            activityIndicator = zOrderedStackLayout.AddActivityIndicator();
            activityIndicator.IsEnabled = true;
            activityIndicator.IsRunning = true;
            // Its colour is derived from the pane background.
            activityIndicator.Color = BackgroundColor.TitleTextColorForThisBackground();

            stackLayout.Children.Add(zOrderedStackLayout);
            stackLayout.Children.Add(Toolbar.View);
            Toolbar.UpdateButtons();

            // The async delegate runs off the UI thread. The try/catch inside it is the only
            // handler, so any LoadFile exception hides the indicator and shows the "Could not open
            // the file" dialog.
            ThreadPool.QueueUserWorkItem(async delegate
            {
                try
                {
                    await LoadFile();
                }
                catch (Exception)
                {
                    Mobile.Helper.GuiThread.ChangeVisibility(activityIndicator, false, null);
                    DependencyResolver.Resolver.Resolve<MobileDependencyServices.IMessageDialog>()
                                   .Display(SharedClasses.Properties.TranslationGetter.Get("Error"),
                                            SharedClasses.Properties.TranslationGetter.Get("Could not open the file"));
                }
            });
        }
        
        private async Task LoadFile()
        {
            // Resolves the storage node from the view model's Id to decide whether a local copy is
            // needed.
            var node = await this.Session.GetStorageAccessAsync(CurrentFile.Id);
            
            string localFileName = null;
            // A physical file node already has a path on the device, so no copy is made.
            if (node is IPhysicalFileNode)
            {
                localFileName = ((IPhysicalFileNode)node).RealPath;
            }
            else
            {
                // Other nodes are copied to a local temp file, and this awaits the copy, which can
                // be cancelled through cancellationTokenSource.
                localFileName = await CurrentFile.CopyToLocalTempFile(cancellationTokenSource.Token);
            }
            
            // The indicator is hidden before the outcome is checked, so it disappears on both
            // success and failure.
            Mobile.Helper.GuiThread.ChangeVisibility(activityIndicator, false, null);

            // A null or empty path means no local file, so the error dialog is shown instead.
            if (string.IsNullOrEmpty(localFileName))
            {
                DependencyResolver.Resolver.Resolve<MobileDependencyServices.IMessageDialog>()
                               .Display(SharedClasses.Properties.TranslationGetter.Get("Error"),
                                        SharedClasses.Properties.TranslationGetter.Get("Could not open the file"));
            }
            else
            {
                // FileName is set on the UI thread, and PdfControl raises a FileName change only
                // if the path differs.
                DependencyResolver.Resolver.Resolve<MobileDependencyServices.IUIThread>().Invoke(delegate
                {
                    pdfControl.FileName = localFileName;
                });
            }
        }

        /// <summary>
        /// Opening runs on the main thread, and any exception from OpenAsync is only written to
        /// debug output.
        /// </summary>
        protected override void OpenClicked()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await UserSession.GuiSession.OpenAsync(this.CurrentFile, Toolbar.OpenButton);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            });
        }
    }
}
