// Stand-in for the Android host: the package manager of the one installed app.
using System.Collections.Generic;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// The app's package name and version, as its manifest gives them; the device sets them.
        /// </summary>
        public static string AppPackageName { get; set; } = "com.app";

        public static string AppVersionName { get; set; } = "1.0";

        public static int AppVersionCode { get; set; } = 1;

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return new PackageInfo { PackageName = packageName, VersionName = AppVersionName, VersionCode = AppVersionCode };
        }

        /// <summary>
        /// The device's other apps are viewers, one for each MIME type (or TYPE/*) in the setting
        /// ANDROID_VIEWER_TYPES, separated by commas; without it no other app is installed.
        /// </summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var found = new List<ResolveInfo>();
            string viewers = System.Environment.GetEnvironmentVariable("ANDROID_VIEWER_TYPES");
            if (intent.Action != Intent.ActionView || intent.Type == null || string.IsNullOrEmpty(viewers))
            {
                return found;
            }
            foreach (string type in viewers.Split(','))
            {
                string viewed = type.Trim();
                if (viewed == "*/*" || viewed == intent.Type || (viewed.EndsWith("/*") && intent.Type.StartsWith(viewed.Substring(0, viewed.Length - 1))))
                {
                    found.Add(new ResolveInfo());
                }
            }
            return found;
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public int VersionCode { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
    }

    public enum PackageInfoFlags
    {
        Activities = 1
    }

    [System.Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}
