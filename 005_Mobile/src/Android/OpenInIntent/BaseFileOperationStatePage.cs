/*
 * Shows a file that another app handed over: the page names the file and the state of its
 * request, then, once the request found the file, shows it in its detail view (or opens it in
 * another app). Leaving the page closes the request.
 */
using Mobile.Controls;
using Mobile.Extensions;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.Pages;
using Mobile.UserSessionInterface;
using Mobile.Views.Panes.DetailPanes;
using SharedClasses.DependencyResolver;
using Xamarin.Forms;

namespace Mobile.Controls.Pages
{
	class BaseFileOperationStatePage : BaseContentPage
	{
		readonly OpenFileRequestWrapper request;
		bool requested;

		public BaseFileOperationStatePage(ISession session, OpenFileRequestWrapper request)
			: base(session, request.Title, true)
		{
			this.request = request;

			var metrics = Resolver.Resolve<IMetrics>();
			var textColor = BackgroundColor.TitleTextColorForThisBackground();

			var titleLabel = new BaseLabel
			{
				HorizontalOptions = LayoutOptions.Center,
				XAlign = TextAlignment.Center,
				FontSize = 20,
				TextColor = textColor,
				Text = request.Title
			};

			var stateLabel = new BaseLabel
			{
				HorizontalOptions = LayoutOptions.Center,
				XAlign = TextAlignment.Center,
				FontSize = 20,
				TextColor = textColor,
				BindingContext = request
			};
			stateLabel.SetBinding(Label.TextProperty, "Detail");

			Content = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Padding = metrics.DefaultPadding,
				Spacing = metrics.LargeSpacing,
				Children = { titleLabel, stateLabel }
			};
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			if (requested)
				return;
			requested = true;

			var file = await request.RequestAsync();
			if (file == null || request.RequestOnly)
				return;

			if (request.OpenExternal)
			{
				Resolver.Resolve<IExternalFileHandler>().OpenUriExternal("file://" + request.FullPath, null);
				return;
			}

			var pane = await DetailPaneFactory.GetDetailPaneAsync(Session, file, null, BackgroundColor, null);
			if (pane != null)
				await Navigation.PushAsync(new DetailPanePage(Session, pane));
		}

		protected override bool OnBackButtonPressed()
		{
			request.Close();
			return base.OnBackButtonPressed();
		}
	}
}
