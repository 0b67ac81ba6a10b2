/*
 * Hands out one file image source per bundled image name, for page icons and button images. The
 * first request for a name creates the source and later requests return that same object.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.Helper
{
    static class ImageSourceCache
    {
        private static readonly ConcurrentDictionary<string, FileImageSource> imageSources = new ConcurrentDictionary<string, FileImageSource>();

        internal static Task<FileImageSource> GetImageAsync(string file)
        {
            return Task.FromResult(imageSources.GetOrAdd(file, name => (FileImageSource)ImageSource.FromFile(name)));
        }
    }
}
