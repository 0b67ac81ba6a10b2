/*
 * Loads a bundled image by file name and delivers it as an ImageSource through a callback; it is
 * disposable.
 */
using System;
using Xamarin.Forms;

namespace Mobile.ImageLoader
{
    interface IResourceLoader : IDisposable
    {
        void GetResourceImageSource(string filename, Action<ImageSource> callback);
    }
}
