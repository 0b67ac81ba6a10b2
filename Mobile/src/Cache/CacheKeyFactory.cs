/*
 * Builds cache keys. Node icon keys come from ImageCache and include the path, size, square flag
 * and modification time, so a changed file gets a new key.
 */
using System;

using BaseServer.Core.SAL.Helper;
using BaseServer.TransportObjects.FilesFolders;


namespace Mobile.Cache
{
    static class CacheKeyFactory
    {
        internal static string KeyForFolderFileNodeIcon(string nodepath, int width, int height, bool squareIcon, DateTime originalMTime)
        {
            return ImageCache.GetCachedImgId(nodepath, width, height, squareIcon, originalMTime);
        }
        internal static string KeyForResourceImage(string name)
        {
            // The "res." prefix marks keys for bundled resource images.
            return "res." + name;
        }
    }
}
