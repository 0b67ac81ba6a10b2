/*
 * Turns an image file into a scaled image stream. In the Android implementation the default height
 * of -1 selects a square crop of the given width.
 */
using System.IO;
using SharedClasses.DependencyResolver;

namespace BaseServer.Core.SAL.Helper
{
    public interface IImageFileReader : IDependencyService
    {
        Stream ScaledImage(string filename, bool keepAspectRatio, bool allowEnlarge, int width, int height = -1);
    }
}
