/*
 * Shows the progress of one file operation as a heading, a progress bar, detail text and a Cancel
 * button, stacked in a centered, scrollable column. Each of these parts binds to the
 * FileOperationWrapper passed in, so the page follows that object's bound properties as they
 * change. Cancel disables itself, shows a toast and then awaits the operation's cancellation.
 */
using System;
using System.Runtime.CompilerServices;
using Mobile.Controls;
using Mobile.Controls.Buttons;
using Mobile.Controls.Pages;
using Mobile.Extensions;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.UserSession;
using SharedClasses;
using SharedClasses.Properties;
using Xamarin.Forms;
using Mobile.Styles;

namespace Mobile.Pages
{
	/// <summary>
	/// A page to display file operation state
	/// </summary>
	class FileOperationStatePage : BaseContentPage
	{
		readonly BaseLabel stateLabel;
		readonly IconButton cancelBn;
		readonly FileOperationWrapper fileOperation;

		/// <summary>
		/// Constructor
		/// </summary>
		public FileOperationStatePage(ISession session, FileOperationWrapper fileOperation)
			: base(session, fileOperation.Title, true)
		{
			this.fileOperation = fileOperation;

			Padding = 0;

			BindingContext = fileOperation;
			var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

			// The page title follows PercentComplete instead of the operation's Title; the heading
			// label shows Title.
			this.SetBinding(TitleProperty, "PercentComplete");
			// The text color is derived once from the page background at construction, so both
			// large labels contrast with it, but a later background change does not update them.
			var customColor = BackgroundColor.TitleTextColorForThisBackground();

			var titleLabel = new BaseLabel
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.Center,
				YAlign = TextAlignment.Center,
				XAlign = TextAlignment.Center,
				FontSize = FontSizes.VeryLarge,
				TextColor = customColor
			};
			titleLabel.SetBinding(Label.TextProperty, "Title");
			titleLabel.BindingContext = fileOperation;

			stateLabel = new BaseLabel
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				YAlign = TextAlignment.Center,
				XAlign = TextAlignment.Center,
				FontSize = FontSizes.VeryLarge,
				TextColor = customColor
			};
			stateLabel.SetBinding(Label.TextProperty, "Detail");
			stateLabel.BindingContext = fileOperation;

			var progressBar = new ProgressBar
			{
				VerticalOptions = LayoutOptions.Center, 
				BindingContext = fileOperation, 
				Progress = 0
			};

			// The binding takes over from the initial 0 once it applies; a ProgressBar draws
			// values from 0 to 1.
			progressBar.SetBinding(ProgressBar.ProgressProperty, "Progress");

			cancelBn = new IconButton
			{
				VerticalOptions = LayoutOptions.EndAndExpand,
				Text = TranslationGetter.Get("Cancel", null),
				Command = new Command(OnCancelClicked)
			};
			// Cancel is shown only while IsRunning is true and hides itself once the operation
			// stops.
			cancelBn.SetBinding(IsVisibleProperty, "IsRunning");


			// The transparent box adds a gap of one button height between the detail text and
			// Cancel.
			var scroll = new ScrollView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				Content = new StackLayout
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Padding = metrics.DefaultPadding,
					WidthRequest = metrics.PreferredMasterPaneWidth,
					Spacing = metrics.LargeSpacing,
					Children =
						{
							titleLabel,
							progressBar,
							stateLabel,
							new BoxView { Color = Xamarin.Forms.Color.Transparent, HeightRequest = metrics.ButtonHeight },
							cancelBn
						}
				}
			};

			Content = scroll;
		}

		async void OnCancelClicked()
		{
			// Disabling before the await stops further taps from starting a second cancellation
			// while the first is still pending.
			cancelBn.IsEnabled = false;
			DependencyResolver.Resolver.Resolve<IToast>().ShowCenteredToast(TranslationGetter.Get("Cancelling...", null));
			await fileOperation.CancelFileOperationAsync();
		}
	}
}
