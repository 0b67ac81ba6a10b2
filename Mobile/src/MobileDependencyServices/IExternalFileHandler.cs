/*
 * Opens local files or URIs in other apps, checks MIME types and web-view support, and exposes a
 * cache path.
 */
using SharedClasses.DependencyResolver;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using View = Xamarin.Forms.View;
namespace Mobile.MobileDependencyServices
{
    internal interface IExternalFileHandler: IDependencyService
    {
        bool CanMimeTypeBeOpenedExternal(string mimetype);
        void OpenExternal(string localFilename, IToolbarButtonControl triggerButton);
        void OpenUriExternal(string uriToOpen, View triggerButton);
        /// <summary>
        /// Preserve keeps the Xamarin linker from stripping this getter.
        /// </summary>
        [Preserve]
        string CachePath { get; }
        bool CanBeShownInWebView(string filename);
    }
}
