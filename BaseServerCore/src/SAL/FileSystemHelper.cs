/*
 * Where the operating system keeps its known folders; an empty string for a folder the device
 * does not have.
 */
using System;

namespace BaseServer.Core.SAL
{
    public static class FileSystemHelper
    {
        public static string GetKnownFolderPath(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }
    }
}
