/*
 * Copies a file that another app handed over to one of the user's devices: the page names the
 * file and the state of its request, then, once the request found the file, puts it on the
 * clipboard and offers the devices and their folders, where Paste copies it and shows the copy's
 * progress page (or opens it in another app). Leaving the page closes the request.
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
using Mobile.Styles;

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
				FontSize = FontSizes.VeryLarge,
				TextColor = textColor,
				Text = request.Title
			};

			var stateLabel = new BaseLabel
			{
				HorizontalOptions = LayoutOptions.Center,
				XAlign = TextAlignment.Center,
				FontSize = FontSizes.VeryLarge,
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

			Session.GuiSession.AddToCopiedItems(new[] { file });
			var devices = new TwoPaneLayoutPage(Session);
			devices.Init(null);
			await Navigation.PushAsync(devices);
		}

		protected override bool OnBackButtonPressed()
		{
			request.Close();
			return base.OnBackButtonPressed();
		}
	}
}
