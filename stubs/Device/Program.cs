// Stand-in for the Android device: what Android does for the app. It takes the device's settings
// as arguments, creates the application context, starts the launcher activity that the manifest
// names and runs its lifecycle, and then reads the user's commands from standard input (tap N,
// hold N, type N TEXT, back, menu, pull, wait, wait TEXT, intent ..., quit), printing the screen
// after each. A tapped notification, the intent command and --intent start the activity of the intent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Xamarin.Forms;

namespace Device
{
    public static class Program
    {
        private const string Usage = "usage: Device [--data DIR] [--ip ADDRESS] [--port TL_PORT] [--root ROOT_SERVER_URL] [--viewer MIME_TYPES] [--manifest FILE] [--intent \"ACTION [DATA] [NAME=VALUE ...]\"]";

        private static readonly Dictionary<string, string[]> Settings = new Dictionary<string, string[]>
        {
            { "--data", new[] { "ANDROID_DATA_ROOT" } },
            { "--ip", new[] { "ANDROID_LOCAL_IP", "TL_LISTEN_ADDRESS" } },
            { "--port", new[] { "TL_PORT" } },
            { "--root", new[] { "ROOT_SERVER_URL" } },
            { "--viewer", new[] { "ANDROID_VIEWER_TYPES" } }
        };

        public static int Main(string[] args)
        {
            string manifest = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            Intent started = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (i + 1 >= args.Length || (!Settings.ContainsKey(args[i]) && args[i] != "--manifest" && args[i] != "--intent"))
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
                if (args[i] == "--manifest")
                {
                    manifest = args[++i];
                    continue;
                }
                if (args[i] == "--intent")
                {
                    started = ParseIntent(args[++i]);
                    continue;
                }
                string value = args[++i];
                foreach (string variable in Settings[args[i - 1]])
                {
                    Environment.SetEnvironmentVariable(variable, value);
                }
            }

            // The screen has standard output to itself; what the app writes goes to standard error.
            TextWriter screenOutput = Console.Out;
            Console.SetOut(Console.Error);

            // The app is installed, and the application context exists before any activity, with
            // the settings in place.
            Android.Content.PM.PackageManager.Install(manifest);
            Context context = Android.App.Application.Context;
            Activity activity = started == null ? Activity.Launch(LauncherActivity(manifest), new Intent(Intent.ActionMain))
                : Activity.Launch(ActivityFor(manifest, started.Action), started);
            Xamarin.Forms.Internals.Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute) });

            var screen = new Screen(screenOutput);
            screen.StartActivity = intent => Activity.Launch(ActivityFor(manifest, intent.Action), intent);
            screen.WaitAndPrint();
            string command;
            while ((command = Console.ReadLine()) != null)
            {
                command = command.Trim();
                if (command.Length == 0)
                {
                    continue;
                }
                screenOutput.WriteLine("> " + command);
                if (command == "quit")
                {
                    break;
                }
                if (command == "back" && !screen.Back())
                {
                    // Nothing left to go back to: Android finishes the activity.
                    break;
                }
                if (command.StartsWith("intent ", StringComparison.Ordinal))
                {
                    // Another app starts the app's activity with an intent.
                    screen.StartActivity(ParseIntent(command.Substring(7)));
                }
                // "wait" only prints the screen once the app is idle.
                else if (command != "back" && command != "wait")
                {
                    screen.Run(command);
                }
                screen.WaitAndPrint();
            }
            Activity.Destroy(activity);
            screenOutput.WriteLine("destroyed");
            screenOutput.Flush();
            // The instance's threads end with the process, as when Android ends the app.
            Environment.Exit(0);
            return 0;
        }

        /// <summary>
        /// An intent as another app or the system sends it, written "ACTION [DATA] [NAME=VALUE ...]":
        /// the data is a URI, an extra's value a number or a text.
        /// </summary>
        private static Intent ParseIntent(string text)
        {
            string[] parts = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var intent = new Intent(parts[0]);
            foreach (string part in parts.Skip(1))
            {
                int equals = part.IndexOf('=');
                int number;
                if (equals < 0)
                {
                    intent.Data = Android.Net.Uri.Parse(part);
                }
                else if (int.TryParse(part.Substring(equals + 1), out number))
                {
                    intent.PutExtra(part.Substring(0, equals), number);
                }
                else
                {
                    intent.PutExtra(part.Substring(0, equals), part.Substring(equals + 1));
                }
            }
            return intent;
        }

        /// <summary>
        /// The activity of the manifest with an intent filter for the action.
        /// </summary>
        private static Type ActivityFor(string manifest, string action)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            XElement found = XDocument.Load(manifest).Descendants("activity").First(activity => activity.Elements("intent-filter")
                .Any(filter => filter.Elements("action").Any(name => (string)name.Attribute(android + "name") == action)));
            string name = (string)found.Attribute(android + "name");
            return AppDomain.CurrentDomain.GetAssemblies().Concat(new[] { System.Reflection.Assembly.Load("Mobile") })
                .SelectMany(assembly => assembly.GetTypes())
                .First(type => string.Equals(type.FullName, name, StringComparison.OrdinalIgnoreCase)
                    && type.Name == name.Substring(name.LastIndexOf('.') + 1));
        }

        /// <summary>
        /// The activity with the launcher intent filter in the manifest. Its name follows the
        /// lower-case naming policy: the lower-cased namespace, then the class name.
        /// </summary>
        private static Type LauncherActivity(string manifest)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            XElement launcher = XDocument.Load(manifest).Descendants("activity").First(activity => activity.Elements("intent-filter")
                .Any(filter => filter.Elements("category").Any(category => (string)category.Attribute(android + "name") == Intent.CategoryLauncher)));
            string name = (string)launcher.Attribute(android + "name");
            return AppDomain.CurrentDomain.GetAssemblies().Concat(new[] { System.Reflection.Assembly.Load("Mobile") })
                .SelectMany(assembly => assembly.GetTypes())
                .First(type => string.Equals(type.FullName, name, StringComparison.OrdinalIgnoreCase)
                    && type.Name == name.Substring(name.LastIndexOf('.') + 1));
        }
    }
}
