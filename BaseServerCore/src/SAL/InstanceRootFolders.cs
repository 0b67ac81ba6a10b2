/*
 * The device's root folders: its shared storage, the base documents root (labelled "basedocs",
 * where files from other apps are put), titled in the user's language.
 */
using System.Collections.Generic;
using BaseServer.TransportObjects.FilesFolders;
using SharedClasses.Properties;

namespace BaseServer.Core.SAL
{
    public static class InstanceRootFolders
    {
        public const string StorageKey = "storage";

        public static Dictionary<string, RootFolder> GetInstanceRootFolders(string language)
        {
            string title = TranslationGetter.Get("Documents & Data", language);
            return new Dictionary<string, RootFolder>
            {
                {
                    StorageKey, new RootFolder
                    {
                        Label = "basedocs",
                        Title = title,
                        Path = global::Android.OS.Environment.ExternalStorageDirectory.Path,
                        RealPath = global::Android.OS.Environment.ExternalStorageDirectory.Path,
                        DocTypeName = TranslationGetter.Get("Folder", language),
                        Type = FolderFileNode.FolderFileNodeType.DIRECTORY_DOCUMENTS
                    }
                }
            };
        }
    }
}
