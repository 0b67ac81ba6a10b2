// Stand-in for the Android host: windows, the window manager and the display.
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        public Window(Context context)
        {
        }

        public virtual void SetBackgroundDrawableResource(int resId)
        {
        }

        public virtual void SetType(WindowManagerTypes type)
        {
        }
    }

    public enum WindowManagerTypes
    {
        SystemAlert = 2003
    }

    public interface IWindowManager : Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        internal Display()
        {
        }

        /// <summary>
        /// Copies the screen's metrics (those of the system resources) into outMetrics.
        /// </summary>
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            DisplayMetrics screen = Content.Res.Resources.System.DisplayMetrics;
            outMetrics.Density = screen.Density;
            outMetrics.ScaledDensity = screen.ScaledDensity;
            outMetrics.WidthPixels = screen.WidthPixels;
            outMetrics.HeightPixels = screen.HeightPixels;
            outMetrics.DensityDpi = screen.DensityDpi;
        }
    }
}
