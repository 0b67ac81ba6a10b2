/*
 * Adds mobile facts to the device properties: whether the Android PDF view is supported, available
 * memory in megabytes, whether the device is a tablet, and screen width, height and density.
 */
using SharedClasses.DependencyResolver;

namespace BaseServer.Core.Helper
{
    public interface IMobileDeviceProperties : IDeviceProperties, IDependencyService
    {
        bool IsAndroidPDFViewSupported();

        int AvailableMemoryInMegabyte { get; }

        bool IsTablet { get; }

        double ScreenWidthInDensityIndependentPixels { get; }

        double ScreenHeightInDensityIndependentPixels { get; }

        double ScreenDensityFactor { get; }
    }
}
