/*
 * Loads an Android Bitmap from a Xamarin.Forms ImageSource by choosing a handler for the source's
 * type and awaiting its LoadImageAsync. URI sources go to ImageLoaderSourceHandler, file sources
 * to FileImageSourceHandler and stream sources to StreamImagesourceHandler.
 */
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Content;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

namespace Mobile.Android.Renderer
{
	static class ImageSourceHandler
	{		
		internal static async Task<Bitmap> GetBitmapAsync(ImageSource source, Context context)
		{
			IImageSourceHandler returnValue = GetHandler (source);
			Bitmap bitmap = null;
			bitmap = await returnValue.LoadImageAsync (source, context);
			return bitmap;
		}

		static IImageSourceHandler GetHandler(ImageSource source)
		{
			IImageSourceHandler returnValue = null;
			if (source is UriImageSource) 
			{
				returnValue = new ImageLoaderSourceHandler ();
			} 
			else if (source is FileImageSource) 
			{
				returnValue = new FileImageSourceHandler ();
			}			
			else if (source is StreamImageSource) 
			{
				returnValue = new StreamImagesourceHandler ();
			}
			return returnValue;
		}
		
	}
}
