// Stand-in for the Android host: the package manager of the one installed app.
using System.Collections.Generic;
using System.Xml.Linq;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// The app's package name and version, as its manifest gives them; set by Install.
        /// </summary>
        public static string AppPackageName { get; private set; }

        public static string AppVersionName { get; private set; }

        public static int AppVersionCode { get; private set; }

        /// <summary>
        /// Installs the app of the manifest: its package name and version come from it, as Android
        /// reads them from the installed package. The device does this before the app starts.
        /// </summary>
        public static void Install(string manifest)
        {
            XElement root = XDocument.Load(manifest).Root;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            AppPackageName = (string)root.Attribute("package");
            AppVersionName = (string)root.Attribute(android + "versionName");
            AppVersionCode = (int)root.Attribute(android + "versionCode");
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return new PackageInfo { VersionName = AppVersionName, VersionCode = AppVersionCode };
        }

        /// <summary>
        /// The other apps of the device view what the setting ANDROID_VIEWER_TYPES lists: MIME
        /// types such as "video/*" or "application/pdf", separated by commas; without it no other
        /// app is installed to take an intent. One activity answers each type that a view intent's
        /// type matches.
        /// </summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var found = new List<ResolveInfo>();
            string viewers = System.Environment.GetEnvironmentVariable("ANDROID_VIEWER_TYPES");
            if (viewers == null || intent.Action != Intent.ActionView || intent.Type == null)
            {
                return found;
            }
            foreach (string viewer in viewers.Split(','))
            {
                string type = viewer.Trim();
                if (type.Length > 0 && (type == intent.Type || (type.EndsWith("/*") && intent.Type.StartsWith(type.Substring(0, type.Length - 1)))))
                {
                    found.Add(new ResolveInfo());
                }
            }
            return found;
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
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
