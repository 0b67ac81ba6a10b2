/*
 * Disk level of the cache: it maps keys to files through ImageCache and reads them back as byte
 * arrays. Writes and the retried lookup share one lock.
 */
using System.IO;

using SharedClasses;

using BaseServer.Core.SAL.Helper;
using BaseServer.Core.Extensions;

namespace Mobile.Cache
{
    class DiskCache : ICache
    {
        private object cacheLock = new object();

        public DiskCache()
        {
        }

        public byte[] GetEntry(string key)
        {
            string fileName = ImageCache.GetCachedImageFilename(key);
            if (!string.IsNullOrEmpty(fileName))
            {
                return ReadFile(fileName);
            }

            // A first miss is retried under the lock. A read that races a SetEntry already in
            // progress waits for it and can then find the new file.
            lock (cacheLock)
            {
                fileName = ImageCache.GetCachedImageFilename(key);
                if (!string.IsNullOrEmpty(fileName))
                {
                    return ReadFile(fileName);
                }
            }

            return null;
        }

        public void SetEntry(string key, byte[] data)
        {
            lock (cacheLock)
            {
                ImageCache.SetCachedImage(key, data);
            }
        }

        /// <summary>
        /// FileShare.ReadWrite lets the file be opened here while another handle has it open for
        /// reading or writing.
        /// </summary>
        static byte[] ReadFile(string fileName)
        {
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return fileStream.ReadFully();
            }
        }
    }
}
