// Stand-in for the Android host: android.content.Context. One app runs in the process; its
// folders lie under one data root, taken from the setting ANDROID_DATA_ROOT.
using System;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string LayoutInflaterService = "layout_inflater";
        public const string WindowService = "window";

        private static string dataRoot;

        /// <summary>
        /// Intents the app asked to start, in order, for the device to carry out.
        /// </summary>
        public static readonly List<Intent> StartedActivities = new List<Intent>();

        /// <summary>
        /// The folder that holds everything this device keeps. Like Android, the host sets HOME
        /// to the app's files folder.
        /// </summary>
        public static string DataRoot
        {
            get
            {
                if (dataRoot == null)
                {
                    dataRoot = System.Environment.GetEnvironmentVariable("ANDROID_DATA_ROOT")
                        ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "android-device");
                    string files = System.IO.Path.Combine(dataRoot, "files");
                    System.IO.Directory.CreateDirectory(files);
                    System.Environment.SetEnvironmentVariable("HOME", files);
                }
                return dataRoot;
            }
        }

        internal static Java.IO.File Folder(params string[] parts)
        {
            string path = System.IO.Path.Combine(DataRoot, System.IO.Path.Combine(parts));
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        public virtual string PackageName
        {
            get { return PackageManager.AppPackageName; }
        }

        public virtual Java.IO.File CacheDir
        {
            get { return Folder("cache"); }
        }

        public virtual Java.IO.File ExternalCacheDir
        {
            get { return Folder("external", "Android", "data", PackageName, "cache"); }
        }

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public virtual Resources Resources
        {
            get { return Resources.System; }
        }

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferences.Open(System.IO.Path.Combine(Folder("shared_prefs").Path, name + ".json"));
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case ActivityService:
                    return new App.ActivityManager();
                case WindowService:
                    return new Views.WindowManager();
                case LayoutInflaterService:
                    return Views.LayoutInflater.From(this);
                // Any other name gives null in this stub, including services such as
                // "notification" that Android provides.
                default:
                    return null;
            }
        }

        /// <summary>
        /// This stub only records the intent in StartedActivities; Android launches the activity.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            lock (StartedActivities)
            {
                StartedActivities.Add(intent);
            }
        }

        /// <summary>
        /// Starts the app's service the intent names. An intent for the Google services framework
        /// goes to its stand-in; any other intent starts nothing.
        /// </summary>
        public virtual ComponentName StartService(Intent intent)
        {
            if (intent.ComponentType != null)
            {
                return App.RunningServices.Start(intent);
            }
            if (intent.Package == Google.Gcm.ServicesPackage)
            {
                return Google.Gcm.Handle(this, intent);
            }
            return null;
        }

        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags)
        {
            // This stub ignores the flags and always creates the service, and OnServiceConnected
            // runs before this returns; on Android, without AutoCreate a service that is not
            // running is not created, and the connection arrives later on the main thread.
            return App.RunningServices.Bind(service, conn);
        }

        public virtual void UnbindService(IServiceConnection conn)
        {
            App.RunningServices.Unbind(conn);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            BroadcastReceiver.Register(this, receiver, filter);
            // Always null in this stub; Android returns the current sticky broadcast matching the
            // filter, if there is one.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            BroadcastReceiver.Unregister(receiver);
        }
    }

    public class ContextWrapper : Context
    {
    }

    public class ComponentName : Java.Lang.Object
    {
        /// <summary>
        /// This stub does not keep the package and class names, unlike Android's ComponentName.
        /// </summary>
        public ComponentName(string packageName, string className)
        {
        }
    }

    public interface IServiceConnection : Runtime.IJavaObject
    {
        void OnServiceConnected(ComponentName name, OS.IBinder service);

        void OnServiceDisconnected(ComponentName name);
    }

    [Flags]
    public enum Bind
    {
        AutoCreate = 1
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public interface IDialogInterface
    {
    }

    public interface IDialogInterfaceOnClickListener : Runtime.IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }
}
