/*
 * Where files handed over by other apps are put: the temp folder under the device's documents
 * root, which the instance offers as its storage root, so the copy can be opened as a node.
 */
using System.IO;
using BaseServer.Core.SAL;

namespace Mobile.Helper.RequestProcessing
{
    static class Core
    {
        internal const string TempDirectory = ".temp";

        internal static class Instance
        {
            /// <summary>
            /// Creates the temp folder under it if it is missing, so a file can be written there
            /// at once.
            /// </summary>
            internal static string GetBaseDocumentsPath()
            {
                string path = InstanceRootFolders.GetInstanceRootFolders(null)[InstanceRootFolders.StorageKey].RealPath;
                Directory.CreateDirectory(Path.Combine(path, TempDirectory));
                return path;
            }
        }
    }
}
