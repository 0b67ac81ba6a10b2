/*
 * Two-level cache that reads memory first, then disk, and writes to both.
 */
namespace Mobile.Cache
{
    class CombinedMemAndDiskCache : ICache
    {
        readonly ICache memCache;
        readonly ICache diskCache;
        
        public CombinedMemAndDiskCache(IMobilePlatformDependent mobilePlatformDependent)
        {
            diskCache = new DiskCache();
            memCache = mobilePlatformDependent.CreateMemoryCache();
        }
        
        /// <summary>
        /// Example: a key found only on disk is copied into the memory cache, so the next lookup
        /// for it is served from memory. A miss on both levels returns null.
        /// </summary>
        public byte[] GetEntry(string key)
        {
            byte[] memEntry = memCache.GetEntry(key);
            if (memEntry != null)
                return memEntry;

            byte[] diskEntry = diskCache.GetEntry(key);
            if (diskEntry != null)
            {
                memCache.SetEntry(key, diskEntry);
            }

            return diskEntry;
        }

        public void SetEntry(string key, byte[] data)
        {
            // Memory is written before disk, so the entry can be read from memory before the disk
            // write finishes.
            memCache.SetEntry(key, data);
            diskCache.SetEntry(key, data);
        }
    }
}
