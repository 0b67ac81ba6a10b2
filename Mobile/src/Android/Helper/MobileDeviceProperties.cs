/*
 * Answers device queries about storage, memory, network addresses, screen size and locale by
 * reading Android system services, display metrics and the file system. Storage sizes come from
 * StatFs block counts. Screen sizes are converted from pixels using the display density, and
 * tablet detection uses the physical screen diagonal. ImageCachePath picks external or internal
 * cache storage and makes sure a .fdicon folder with a .nomedia marker exists there. Only the
 * memory class is kept between calls, in a field where -1 means it has not been read yet.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using BaseServer.Core.Helper;
using Java.Interop;
using Java.Net;
using Java.Util;
using Android.Util;

namespace Mobile.Android.Helper
{
	/// <summary>
	/// Helper class for android device specific data
	/// </summary>
	sealed class MobileDeviceProperties : IMobileDeviceProperties
	{
        int _availableMemoryInMegabyte = -1;

		public long GetTotalSpaceOnDevice(String path)
		{
			var stat = new StatFs (path);

			// Bytes are block size times block count, computed in long. For example, 4096-byte
			// blocks times 1,000,000 blocks gives 4,096,000,000 bytes, which would not fit in an
			// int.
			return stat.BlockSizeLong * stat.BlockCountLong;
		}

        public long GetFreeSpaceOnDevice(String path)
		{
			var stat = new StatFs (path);

			// Counts only the blocks available to apps, which can be fewer than all free blocks on
			// the volume.
			return stat.BlockSizeLong * stat.AvailableBlocksLong;
		}

		static bool IsExternalStorageRemovable()
		{
			// Below API level 9, external storage is treated as removable without asking the
			// system.
			if ((int)Build.VERSION.SdkInt >= 9)
                return global::Android.OS.Environment.IsExternalStorageRemovable;
			return true;
		}

		static bool HasExternalCacheDir()
		{
			return (int)Build.VERSION.SdkInt >= 8;
		}

		static string GetExternalCacheDir()
		{
			if (HasExternalCacheDir()) {
				return Application.Context.ExternalCacheDir.Path;
			}
			// Below API level 8, the cache path is built by hand under external storage as
			// /Android/data/<package>/cache/.
			var cacheDir = "/Android/data/" + Application.Context.PackageName + "/cache/";
			return global::Android.OS.Environment.ExternalStorageDirectory.Path + cacheDir;
		}

		public string ImageCachePath 
		{
			get 
			{
				// The external cache is used when external storage is mounted or is not removable.
				// Otherwise the internal cache directory is used.
				var cachePath = global::Android.OS.Environment.MediaMounted.Equals (global::Android.OS.Environment.ExternalStorageState) ||
				                !IsExternalStorageRemovable () ? 
					GetExternalCacheDir () : Application.Context.CacheDir.Path;

                var iconCachePath = System.IO.Path.Combine(cachePath, ".fdicon");
                if (!System.IO.Directory.Exists(iconCachePath))
                {
                    System.IO.Directory.CreateDirectory(iconCachePath);
                }

                // An empty .nomedia file keeps the icon folder from being indexed. If creating it
                // fails, the error is logged and the folder path is still returned.
                var noMediaFile = System.IO.Path.Combine(iconCachePath, ".nomedia");
                try
                {
                    if (!System.IO.File.Exists(noMediaFile))
                    {
                        using (System.IO.FileStream strm = new System.IO.FileStream(noMediaFile, System.IO.FileMode.Create)) { };
                    }
                }
                catch (Exception ex)
                {
                    SharedClasses.Logging.LogError("Failed to create file {0} to prevent iconcache from being indexed: {1}", noMediaFile, ex);
                }
                
                return iconCachePath;
			}
		}

        public int AvailableMemoryInMegabyte
        {
            get
            {
                if (_availableMemoryInMegabyte < 0) {
                    var mgr = (ActivityManager)Application.Context.GetSystemService(Context.ActivityService);
                    // LargeMemoryClass gives a heap size in megabytes. It is read on the first
                    // call only and then reused.
                    _availableMemoryInMegabyte = mgr.LargeMemoryClass;
                }

                return _availableMemoryInMegabyte;
            }
        }

        public IList<String> LocalIpAddresses()
        {
            var returnValue = new List<string>();
            IEnumeration enumerate = NetworkInterface.NetworkInterfaces;
            while (enumerate.HasMoreElements) {
                NetworkInterface ni = (NetworkInterface)enumerate.NextElement();
                IList<InterfaceAddress> interfaceAddresses = ni.InterfaceAddresses;
                foreach (InterfaceAddress addr in interfaceAddresses) {
                    InetAddress i = addr.Address;
                    // Keeps only non-loopback IPv4 addresses, so a device that has only loopback
                    // and IPv6 addresses gets an empty list.
                    if (!i.IsLoopbackAddress &&  i is Inet4Address && i.HostAddress != "127.0.0.1") {
                        returnValue.Add(i.HostAddress);
                    }
                }
            }
            return returnValue;
        }

		/// <summary>
		/// Gets scale factor for screen density
		/// </summary>
		/// <value>The screen density factor.</value>
		public double ScreenDensityFactor {
			get {
				var displayMetrics = Application.Context.Resources.DisplayMetrics; 
				return displayMetrics.Density;
			}
		}

		/// <summary>
		/// Gets the screen width in density independent pixels
		/// </summary>
		/// <value>The screen width in density independent pixels.</value>
		public double ScreenWidthInDensityIndependentPixels {
			get {
				var displayMetrics = Application.Context.Resources.DisplayMetrics; 
				double dpWidth = ConvertPixelsToDp(displayMetrics.WidthPixels);
				return dpWidth;
			}
		}

		/// <summary>
		/// Gets the screen height in density independent pixels
		/// </summary>
		/// <value>The screen height in density independent pixels.</value>
		public double ScreenHeightInDensityIndependentPixels {
			get {
				var displayMetrics = Application.Context.Resources.DisplayMetrics; 
				double dpHeight = ConvertPixelsToDp(displayMetrics.HeightPixels);
				return dpHeight;
			}
		}

		public string Language
		{
			get
			{
				// Takes the first two characters of the default locale string; for example, en_US
				// gives en.
				return Locale.Default.ToString().Substring(0, 2);
			}
		}

		public bool IsTablet
		{
			get
			{
				// A diagonal of 6.5 inches or more counts as a tablet.
				return ScreenSizeInInches() >= 6.5;
			}
		}

		public bool IsAndroidPDFViewSupported()
		{
			// API level 21 is the lowest level reported as supporting the PDF view.
			return ((int)Build.VERSION.SdkInt) >= 21;
		}

		/// <summary>
		/// Converts a pixel value to density independent pixels
		/// </summary>
		/// <param name="pixelValue">Pixel value.</param>
		/// <returns>The value in density independent pixels.</returns>
		private double ConvertPixelsToDp(double pixelValue)
		{
			// For example, 1080 pixels at density 3.0 gives 360 dp.
			double dp = pixelValue / ScreenDensityFactor;
			return dp;
		}

		private static double ScreenSizeInInches()
		{
			DisplayMetrics metrics = new DisplayMetrics();
			Application.Context.GetSystemService(Context.WindowService).JavaCast<global::Android.Views.IWindowManager>().DefaultDisplay.GetMetrics(metrics);

			int widthInPixels = metrics.WidthPixels;
			int heightInPixels = metrics.HeightPixels;
			DisplayMetricsDensity densityDpi =  metrics.DensityDpi;

			// Pixels divided by dots per inch give inches. For example, 1080×1920 at 480 dpi gives
			// 2.25 by 4 inches and a diagonal of about 4.59 inches, which is not a tablet.
			double widthInInches = (double)widthInPixels / (int)densityDpi;
			double heightInInches = (double)heightInPixels / (int)densityDpi;

			double x = Math.Pow(widthInInches, 2);
			double y = Math.Pow(heightInInches, 2);

			double diagonalInInches = Math.Sqrt(x + y);
			return diagonalInInches;
		}
	}
}
