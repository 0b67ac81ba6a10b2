using System;
using Xamarin.Forms;

namespace Mobile.ImageLoader
{
    /// <summary>
    /// Gives the image resources bundled with the app by file name; the platform finds them
    /// (on Android, the drawable of that name).
    /// </summary>
    class ResourceLoader : IResourceLoader
    {
        public void GetResourceImageSource(string filename, Action<ImageSource> callback)
        {
            callback(ImageSource.FromFile(filename));
        }

        public void Dispose()
        {
        }
    }
}
