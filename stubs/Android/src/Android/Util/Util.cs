// Stand-in for the Android host: android.util.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }

        public float ScaledDensity { get; set; }

        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }

        public DisplayMetricsDensity DensityDpi { get; set; }
    }

    public enum DisplayMetricsDensity
    {
        Xhigh = 320
    }

    public enum ComplexUnitType
    {
        Dip = 1
    }
}
