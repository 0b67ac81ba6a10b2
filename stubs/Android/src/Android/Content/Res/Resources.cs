// Stand-in for the Android host: resources and configuration of a phone-sized portrait screen.
namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public Configuration Configuration { get; } = new Configuration();

        /// <summary>
        /// Fixed values, unlike Android, where these metrics describe the device's actual screen.
        /// </summary>
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics
        {
            Density = 2f,
            ScaledDensity = 2f,
            WidthPixels = 720,
            HeightPixels = 1280,
            DensityDpi = Util.DisplayMetricsDensity.Xhigh
        };

        /// <summary>
        /// The app's resource id of that name and type, read from its generated Resource class;
        /// 0 when there is none.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // This stub ignores defPackage and reads fields of any loaded type named Resource,
            // unlike Android, which looks the name up in that package's resource table.
            foreach (var assembly in global::System.AppDomain.CurrentDomain.GetAssemblies())
            {
                global::System.Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (global::System.Reflection.ReflectionTypeLoadException e)
                {
                    types = global::System.Array.FindAll(e.Types, t => t != null);
                }
                foreach (var type in types)
                {
                    var kind = type.Name == "Resource" ? type.GetNestedType(char.ToUpperInvariant(defType[0]) + defType.Substring(1)) : null;
                    var field = kind == null ? null : kind.GetField(name);
                    if (field != null)
                    {
                        return (int)field.GetValue(null);
                    }
                }
            }
            return 0;
        }
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
    }

    public enum Orientation
    {
        Portrait = 1
    }
}
