/*
 * Shown over the page that pushed it while the session has no running instance. While the page is
 * visible a worker thread polls the session, and once the instance runs the page removes itself
 * from the navigation stack. Leaving the page in another way stops the polling.
 */
namespace Mobile.Pages
{
    using Mobile.Controls;
    using Mobile.Controls.Pages;
    using Mobile.Extensions;
    using Mobile.Interfaces;
    using Mobile.MobileDependencyServices;
    using Mobile.Styles;
    using SharedClasses;
    using SharedClasses.Properties;
    using System.Threading;
    using Xamarin.Forms;

    class WaitingForConnectionPage : BaseContentPage
    {
        /// <summary>
        /// Shared by the UI thread and the worker; volatile so the worker sees the clear from
        /// OnDisappearing on its next check.
        /// </summary>
        private volatile bool waiting;

        public WaitingForConnectionPage(ISession session)
            : base(session, TranslationGetter.Get("Raldelix"), false)
        {
            var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
            var colors = DependencyResolver.Resolver.Resolve<IColors>();

            // A centred column capped at the master pane width, which is 360 on Android.
            this.Content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = metrics.DefaultPadding,
                WidthRequest = metrics.PreferredMasterPaneWidth,
                Spacing = metrics.DefaultSpacing,
                Children =
                {
                    new BaseLabel
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        XAlign = TextAlignment.Center,
                        Text = TranslationGetter.Get("Stand by..."),
                        FontSize = FontSizes.Large
                    },
                    new ActivityIndicator
                    {
                        Color = colors.PrimaryColor.TitleTextColorForThisBackground(),
                        IsRunning = true
                    }
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Each appearance queues a new worker that polls until this flag is cleared.
            waiting = true;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                // Checks every 100 ms; if the instance is already running, the loop is skipped and
                // the page pops at once.
                while (waiting && !this.Session.IsInstanceRunning)
                {
                    Thread.Sleep(100);
                }

                // A cleared flag means the page was left, and a pop now would remove whatever page
                // is then on top.
                if (!waiting)
                    return;

                waiting = false;
                // The worker runs on a pool thread, and navigation has to happen on the main
                // thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PopAsync();
                });
            });
        }

        protected override void OnDisappearing()
        {
            // Ends the worker within one 100 ms poll, without a pop.
            waiting = false;
            base.OnDisappearing();
        }
    }
}
