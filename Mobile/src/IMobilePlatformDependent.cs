/*
 * Platform hooks that create the memory cache and a resource loader built on the combined cache.
 */
using Mobile.Cache;
using Mobile.ImageLoader;

namespace Mobile
{
    interface IMobilePlatformDependent
    {
        ICache CreateMemoryCache();
        IResourceLoader CreateResourceLoader(CombinedMemAndDiskCache memDiskCache);
    }
}
