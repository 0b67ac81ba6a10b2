using Mobile.Controls;
using Mobile.Controls.Buttons;
using Mobile.Controls.Pages;
using Mobile.Helper;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using SharedClasses.DependencyResolver;
using SharedClasses;
using SharedClasses.Properties;
using System;
using Xamarin.Forms;
using Mobile.Styles;

namespace Mobile.Pages
{
	/// <summary>
	/// Contains the General - About page
	/// </summary>
	class AboutPage : BaseContentPage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Mobile.Pages.AboutPage"/> class.
		/// </summary>
		/// <param name="session">Session.</param>
		public AboutPage(ISession session) : base(session, TranslationGetter.Get("About Raldelix"))
		{
			// set padding
			Padding = 0;
		}

		/// <summary>
		/// Until this runs the page is empty; each call builds a fresh layout and replaces the
		/// previous content.
		/// </summary>
		internal void Init ()
		{
			LogoView logo = new LogoView();

			IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

			// The transparent BoxView set to FillAndExpand takes up the spare height, which pushes
			// the licenses button toward the bottom of the column.
			ScrollView scroll = new ScrollView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				Content = new StackLayout
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					Padding = metrics.DefaultPadding,
					WidthRequest = metrics.PreferredMasterPaneWidth,
					Spacing = metrics.DefaultSpacing,
					Children =
							{
							logo,
								new BaseLabel
								{
									HorizontalOptions = LayoutOptions.Start,
									XAlign = TextAlignment.Start,
									Text = TranslationGetter.Get("Version") + " " + BaseServer.Core.Instance.GetApplicationVersion().Version,
									FontSize = FontSizes.Large
								},
								new BaseLabel { XAlign = TextAlignment.Start, Text = string.Format(TranslationGetter.Get("Copyright {0} Alsalor GmbH"), DateTime.Now.Year), FontSize = FontSizes.Large },
								new BaseLabel { XAlign = TextAlignment.Start, Text = TranslationGetter.Get("Please contact us any time with your feedback, problems, suggestions & ideas:"), FontSize = FontSizes.Regular },
								new LineButton(Session) { ImgSrc="menu_contact.png", Text = "support@helpdesk.example", Command = new Command(EmailClicked) },
								new BoxView { Color = Color.Transparent, VerticalOptions = LayoutOptions.FillAndExpand },
								new LineButton(Session) { ImgSrc="menu_open.png", Text = TranslationGetter.Get("Show licenses"), Command = new Command (ShowLicencesClicked), VerticalOptions = LayoutOptions.End}
							}
				}
			};

			Content = scroll;
			// The logo receives the session only after it has been placed in the page content.
			logo.Init(Session);
		}

		/// <summary>
		/// Static because it uses no page state; the email service is resolved on every click and
		/// given the support address and a translated subject.
		/// </summary>
		static void EmailClicked()
		{
			DependencyResolver.Resolver.Resolve<IEmailService>().SendEmail("support@helpdesk.example", TranslationGetter.Get("Raldelix"));
		}


		/// <summary>
		/// async void because it serves as a Command callback, so no caller awaits it or sees an
		/// exception from pushing the page.
		/// </summary>
		async void ShowLicencesClicked()
		{
			BaseContentPage page = new BaseContentPage(Session, TranslationGetter.Get("Licenses"))
			{
				Content = new WebView
				{
					Source = new HtmlWebViewSource()
					{
						Html = Licences.LicencesHtml
					}
				}
			};

			await PageFactory.PushPageAsync(page);
		}
	}
}
