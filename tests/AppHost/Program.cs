using System;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Threading;
using Android.App;
using Android.Content;
using Xamarin.Forms;

namespace Tests
{
    /// <summary>
    /// Launches the app's MainActivity with the launcher intent, as the device does, and prints
    /// "page TYPE" (with "TAB" for a tabbed page's current tab) for each main page it shows, until
    /// a tabbed page shows or a minute has passed. Then it ends the activity and prints "destroyed".
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            Android.Content.PM.PackageManager.Install(System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            var activity = Activity.Launch(Type.GetType("Mobile.Android.MainActivity, Mobile", true), new Intent(Intent.ActionMain));
            Page shown = null;
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < TimeSpan.FromMinutes(1))
            {
                Page page = Xamarin.Forms.Application.Current == null ? null : Xamarin.Forms.Application.Current.MainPage;
                if (page != null && page != shown)
                {
                    shown = page;
                    var tabbed = page as TabbedPage;
                    Console.WriteLine("page " + page.GetType().Name + (tabbed != null && tabbed.CurrentPage != null ? " " + tabbed.CurrentPage.GetType().Name : ""));
                    if (tabbed != null)
                    {
                        break;
                    }
                }
                Thread.Sleep(20);
            }
            Activity.Destroy(activity);
            Console.WriteLine("destroyed");
            return 0;
        }
    }
}
