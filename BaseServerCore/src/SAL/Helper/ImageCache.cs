/*
 * Keeps scaled images as files in the device's image cache folder, one file per cache id. The id
 * is a hash of the node path, the requested size, the square flag and the node's modification
 * time, so a changed file gets a new entry. A missing entry reads as an empty file name.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using SharedClasses.DependencyResolver;

namespace BaseServer.Core.SAL.Helper
{
    public static class ImageCache
    {
        private static string CacheFolder
        {
            get { return Resolver.Resolve<IDeviceProperties>().ImageCachePath; }
        }

        public static string GetCachedImgId(string nodePath, int width, int height, bool square, DateTime modified)
        {
            string key = string.Join("|", nodePath, width, height, square, modified.Ticks);
            using (var sha = SHA1.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(key))).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        public static string GetCachedImageFilename(string cachedImgId)
        {
            string path = Path.Combine(CacheFolder, cachedImgId);
            return File.Exists(path) ? path : string.Empty;
        }

        public static void SetCachedImage(string cachedImgId, Stream image)
        {
            using (var data = new MemoryStream())
            {
                image.CopyTo(data);
                SetCachedImage(cachedImgId, data.ToArray());
            }
        }

        public static void SetCachedImage(string cachedImgId, byte[] image)
        {
            File.WriteAllBytes(Path.Combine(CacheFolder, cachedImgId), image);
        }

        public static long GetCacheSize()
        {
            long size = 0;
            foreach (var file in new DirectoryInfo(CacheFolder).GetFiles())
            {
                size += file.Length;
            }
            return size;
        }

        public static void ClearImageCache()
        {
            foreach (var file in new DirectoryInfo(CacheFolder).GetFiles())
            {
                if (!file.Name.StartsWith(".", StringComparison.Ordinal))
                {
                    file.Delete();
                }
            }
        }
    }
}
