// Stand-in for the Android host: the activity that hosts a Xamarin.Forms application. As the
// platform does when it displays a main page, the page shown gets its Appearing, and the page it
// replaces its Disappearing.
namespace Xamarin.Forms.Platform.Android
{
    using Activity = global::Android.App.Activity;

    public class FormsApplicationActivity : Activity
    {
        private Page shownPage;

        /// <summary>
        /// The application loaded last.
        /// </summary>
        public Application LoadedApplication { get; private set; }

        protected void LoadApplication(Application application)
        {
            Application.SetCurrentApplication(application);
            LoadedApplication = application;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    Show(application.MainPage);
                }
            };
            Show(application.MainPage);
        }

        private void Show(Page page)
        {
            Page hidden;
            lock (this)
            {
                hidden = shownPage;
                shownPage = page;
            }
            if (hidden == page)
            {
                return;
            }
            if (hidden != null)
            {
                hidden.SendDisappearing();
            }
            if (page != null)
            {
                page.SendAppearing();
            }
        }
    }
}
