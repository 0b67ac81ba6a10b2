// Stand-in for the Android host: the application context and the system services around it.
namespace Android.App
{
    public class Application : Content.ContextWrapper
    {
        private static readonly Application context = new Application();

        public static Content.Context Context
        {
            get { return context; }
        }
    }

    public class ActivityManager : Java.Lang.Object
    {
        public int LargeMemoryClass
        {
            // Fixed in this stub; on Android the value depends on the device.
            get { return 512; }
        }
    }

    public class PendingIntent : Java.Lang.Object, OS.IParcelable
    {
        private PendingIntent(Content.Intent intent)
        {
            Intent = intent;
        }

        public Content.Intent Intent { get; }

        /// <summary>
        /// True when the intent starts an activity, as a tapped notification's does.
        /// </summary>
        public bool ForActivity { get; private set; }

        /// <summary>
        /// This stub ignores requestCode and flags; Android instead returns the existing
        /// PendingIntent for an equal intent and request code.
        /// </summary>
        public static PendingIntent GetBroadcast(Content.Context context, int requestCode, Content.Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(intent);
        }

        public static PendingIntent GetActivity(Content.Context context, int requestCode, Content.Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(intent) { ForActivity = true };
        }
    }

    [System.Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Color
        {
            public const int Transparent = 0x0106000d;
        }

        public static class Drawable
        {
            public const int StatSysUpload = 0x01080088;
        }
    }
}
