/*
 * Shows one file's details on a detail pane: its title, document type, update time and size,
 * stacked above a toolbar with Delete and Open buttons. Init has to be called before the pane is
 * used. It stores the file that CurrentFile returns, builds the toolbar and then the layout, and
 * the layout reads CurrentFile's properties once, when it is built. Opening goes through the GUI
 * session on the main thread.
 */
using System;
using Mobile.Controls;
using Mobile.Controls.ToolbarControl;
using Mobile.Extensions;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using Mobile.Views.Base;
using Xamarin.Forms;
using System.Threading;
using Mobile.Interfaces;
using SharedClasses;
using Mobile.Styles;

namespace Mobile.Views.Panes.DetailPanes.FileDetailPanes
{
	/// <summary>
	/// Detail pane for a single file; the file is fixed when Init is called.
	/// </summary>
	internal class FileDetailsView : BaseFileDetailPane
	{
        FolderFileNodeViewModel _currentFile;

        internal FileDetailsView(ISession session, Color backgroundColor, BaseViewModel parent) : base(session, backgroundColor, parent)
		{
		}

		/// <summary>
		/// Stays null until Init runs.
		/// </summary>
		protected override FolderFileNodeViewModel CurrentFile
        {
            get
            {
                return _currentFile;
            }
        }

        internal void Init(FolderFileNodeViewModel node)
		{
			_currentFile = node;

            // The toolbar must exist before InitLayout, which adds Toolbar.View to the page.
            BuildToolbar(ToolbarButtonType.DeleteButton | ToolbarButtonType.OpenButton);

			InitLayout();
		}

		protected override void OpenClicked()
		{
            // Runs on the main thread. Any exception from OpenAsync is written to the debug output
            // and goes no further.
            Device.BeginInvokeOnMainThread(async () => 
            {
                try
                {
                    await UserSession.GuiSession.OpenAsync(CurrentFile, Toolbar.OpenButton);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            });

		}

		/// <summary>
		/// Builds a vertical stack: a padded area that fills the height and holds the labels, with
		/// the toolbar below it. Label texts are read once here, so later changes to the file are
		/// not shown.
		/// </summary>
		void InitLayout()
		{
            var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

            var mainContainer = new StackLayout
			{
				Padding = 0d,
				VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d,

			};
			Content = mainContainer;

			mainContainer.Children.Add(new ContentView
			{
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness
                    {
						Left = metrics.DefaultPadding,
                        Right = metrics.DefaultPadding,
                        Top = metrics.DefaultPadding,
                        Bottom = metrics.DefaultPadding,
                    },
                    Children =
                    {
                        new BaseLabel
                        {
                            // All labels take their text colour from the pane background, so they
                            // stay readable on any background colour.
                            FontSize = FontSizes.VeryLarge,
                            Text = CurrentFile.Title,
                            TextColor = BackgroundColor.TitleTextColorForThisBackground(),
                        },

                        new BoxView
                        {
                            Color = Color.Transparent,
                            HeightRequest = metrics.DefaultSpacing,
                        },


                        new BaseLabel
                        {
                        FontSize = FontSizes.Large,
                            XAlign = TextAlignment.Start,
                            Text = CurrentFile.DocTypeName,
                            TextColor = BackgroundColor.TitleTextColorForThisBackground(),
                        },

                        new BaseLabel
                        {
                            XAlign = TextAlignment.Start,
                            Text = CurrentFile.UpdatedAtString,
                            FontSize = FontSizes.Large,
                            TextColor = BackgroundColor.TitleTextColorForThisBackground(),
                        },

                        new BaseLabel
                        {
                            XAlign = TextAlignment.Start,
                            Text = CurrentFile.SizeString,
                            FontSize = FontSizes.Large,
                            TextColor = BackgroundColor.TitleTextColorForThisBackground(),

                        },

                        new BoxView
                        {
                            Color = Color.Transparent,
                            HeightRequest = metrics.DefaultSpacing,
                        },
                    },
				},

            });


            // Added last, so the toolbar sits at the bottom under the expanding detail area.
            mainContainer.Children.Add(Toolbar.View);

            Toolbar.UpdateButtons();
        }
	}
}
