/*
 * First-start page that shows a logo, a message about generating an encryption keypair and a
 * spinner while that work runs off the UI thread. Init must be called to build the content.
 * OnAppearing queues a background work item. It waits for the session's instance to start, creates
 * the key pair if one is needed, marks the first load as done, and then switches to the main page
 * on the UI thread.
 */
namespace Mobile.Pages
{
    using BaseServer.Core.Helper;
    using Mobile.Controls;
    using Mobile.Controls.Pages;
    using Mobile.Extensions;
    using Mobile.Helper;
    using Mobile.Interfaces;
    using Mobile.MobileDependencyServices;
    using Mobile.Styles;
    using SharedClasses;
    using SharedClasses.Properties;
    using System;
    using System.Threading;
    using Xamarin.Forms;

    class InitializeSettingsPage : BaseContentPage
    {
        private RelativeLayout layout;

        public InitializeSettingsPage(ISession session)
            : base(session, TranslationGetter.Get("Raldelix"), false)
        {
            var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

            // This value holds only until the page first appears, because the base OnAppearing
            // sets the padding again each time the page is shown.
            this.Padding = metrics.PageWithoutNavbarPadding;
        }

        internal void Init()
        {
            var logo = new LogoView();
            var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
            this.layout = new RelativeLayout();
            this.Content = this.layout;
            var colors = DependencyResolver.Resolver.Resolve<IColors>();
            // The spinner color is computed from the primary background color, so it matches the
            // page behind it.
            var indicator = new ActivityIndicator()
            {
                Color = colors.PrimaryColor.TitleTextColorForThisBackground(),
                IsRunning = true
            };
            // The scroll view is pinned at the origin and stretched to the parent's full width and
            // height, so the centered stack can scroll when it is taller than the screen.
            this.layout.Children.Add(new ScrollView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = metrics.DefaultPadding,
                    WidthRequest = metrics.PreferredMasterPaneWidth,
                    Children =
                    {
                        logo,
                        new BaseLabel
                        {
                            HorizontalOptions = LayoutOptions.Center,
                            XAlign = TextAlignment.Center,
                            Text = TranslationGetter.Get("Generating encryption keypair..."),
                            FontSize = FontSizes.Large
                        },
                        indicator
                    },
                    Spacing = metrics.DefaultSpacing
                }
            }, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent(p => p.Width),
                Constraint.RelativeToParent(p => p.Height));

            // The logo gets the session only after it has been placed in the layout.
            logo.Init(Session);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ThreadPool.QueueUserWorkItem(_ =>
            {

				// Wait for instance to run
				while(!this.Session.IsInstanceRunning)
		        {
					Thread.Sleep(20);
		        }

                // Runs only after the instance is running and uses that instance's local id.
                KeyPairGenerator.GenerateRSAKeypairIfNecessary(this.Session.LocalInstanceId);
                // The first start is complete once the key pair exists; GetMainPageAsync reads this.
                BaseServer.Core.DAL.DataAccessSystem.SetGlobalSetting(SharedClasses.Database.GlobalSetting.FIRST_LOAD, true.ToString());

                // Page changes have to happen on the UI thread, so the main page is shown through
                // the main-thread dispatcher.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await PageFactory.ShowMainPageAsync(Session);
                });
            });
        }
    }
}
