// Stand-in for the Android host: Xamarin.Forms' image source handlers, which load an image source
// into a bitmap; null when the source holds no readable image.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Android
{
    using Bitmap = global::Android.Graphics.Bitmap;
    using BitmapFactory = global::Android.Graphics.BitmapFactory;
    using Context = global::Android.Content.Context;

    public interface IImageSourceHandler
    {
        Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken));
    }

    /// <summary>
    /// Reads a file image from its path.
    /// </summary>
    public class FileImageSourceHandler : IImageSourceHandler
    {
        public Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
        {
            var source = imagesource as FileImageSource;
            if (source == null || string.IsNullOrEmpty(source.File) || !File.Exists(source.File))
            {
                return Task.FromResult<Bitmap>(null);
            }
            return Task.FromResult(BitmapFactory.DecodeFile(source.File, null));
        }
    }

    /// <summary>
    /// Reads a stream image from the stream its source opens.
    /// </summary>
    public class StreamImagesourceHandler : IImageSourceHandler
    {
        public Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
        {
            return StreamLoader.LoadAsync(imagesource as IStreamImageSource, cancelationToken);
        }
    }

    /// <summary>
    /// Downloads a URI image, through Xamarin.Forms' image cache.
    /// </summary>
    public class ImageLoaderSourceHandler : IImageSourceHandler
    {
        public Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
        {
            return StreamLoader.LoadAsync(imagesource as IStreamImageSource, cancelationToken);
        }
    }

    internal static class StreamLoader
    {
        internal static async Task<Bitmap> LoadAsync(IStreamImageSource source, CancellationToken cancellationToken)
        {
            if (source == null)
            {
                return null;
            }
            using (Stream stream = await source.GetStreamAsync(cancellationToken).ConfigureAwait(false))
            {
                if (stream == null)
                {
                    return null;
                }
                var data = new MemoryStream();
                await stream.CopyToAsync(data, cancellationToken).ConfigureAwait(false);
                return BitmapFactory.DecodeByteArray(data.GetBuffer(), 0, (int)data.Length);
            }
        }
    }
}
