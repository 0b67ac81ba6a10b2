/*
 * In-memory image store keyed by node path, size, square-icon flag and original modification time,
 * read and written with the same arguments.
 */
using Mobile.Styles;
using System;
namespace Mobile.MobileDependencyServices
{
    public interface IImageMemoryCache
    {
        byte[] GetImageFromCache(string nodepath, int width, int height, bool squareIcon, DateTime originalMTime);
        void SetCache(string nodepath, int width, int height, bool squareIcon, DateTime originalMTime, byte[] data);
    }
}
