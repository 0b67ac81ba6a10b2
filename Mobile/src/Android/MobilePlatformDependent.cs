using Android.App;
using Android.Content;
using Mobile.Cache;
using Mobile.ImageLoader;

namespace Mobile.Android
{
    /// <summary>
    /// The Android parts of a session: a memory cache sized as Android advises for bitmaps (an
    /// eighth of the app's memory class) and the loader of the app's drawables.
    /// </summary>
    class MobilePlatformDependent : IMobilePlatformDependent
    {
        public ICache CreateMemoryCache()
        {
            var activityManager = (ActivityManager)Application.Context.GetSystemService(Context.ActivityService);
            return new MemoryCache(activityManager.LargeMemoryClass * 1024L * 1024L / 8);
        }

        public IResourceLoader CreateResourceLoader(CombinedMemAndDiskCache memDiskCache)
        {
            return new ResourceLoader();
        }
    }
}
