// Stand-in for the Android host: the activity that hosts a Xamarin.Forms application.
namespace Xamarin.Forms.Platform.Android
{
    using Activity = global::Android.App.Activity;

    public class FormsApplicationActivity : Activity
    {
        /// <summary>
        /// The application loaded last.
        /// </summary>
        public Application LoadedApplication { get; private set; }

        protected void LoadApplication(Application application)
        {
            Application.SetCurrentApplication(application);
            LoadedApplication = application;
        }
    }
}
