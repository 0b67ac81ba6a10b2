/*
 * Holds a lookup table from file and folder node types to the image names used in lists, plus the
 * opacities for items shown online and offline. Several types share one image; for example, fixed
 * and RAM drives both use the hard-disk icon. A type with no entry in the table throws
 * KeyNotFoundException when read with the indexer, so callers that may see other types need
 * TryGetValue.
 */
using System.Collections.Generic;
using BaseServer.TransportObjects.FilesFolders;
using Xamarin.Forms;

namespace Mobile.Styles
{
    static class FolderFileNodeTypeIcons
    {
        /// <summary>
        /// The reference is read-only but the dictionary itself can still be changed at runtime.
        /// </summary>
        internal static readonly Dictionary<FolderFileNode.FolderFileNodeType, string> FileIcons = new Dictionary<FolderFileNode.FolderFileNodeType, string>
        {
            { FolderFileNode.FolderFileNodeType.DriveCD, "list_cd.png"},
            { FolderFileNode.FolderFileNodeType.DriveFixed, "list_harddisk.png"},
            { FolderFileNode.FolderFileNodeType.DriveRam, "list_harddisk.png"},
            { FolderFileNode.FolderFileNodeType.DriveRemote, "list_networkdrive.png"},
            { FolderFileNode.FolderFileNodeType.DriveRemovable, "list_driveremovable.png"},
            { FolderFileNode.FolderFileNodeType.DriveUnknown, "list_sdcard.png"},

            { FolderFileNode.FolderFileNodeType.DownloadsFolder, "list_download.png"},
            { FolderFileNode.FolderFileNodeType.IosDownloadsFolder, "list_download.png"},
            { FolderFileNode.FolderFileNodeType.MusicFolder, "list_music.png"},
            { FolderFileNode.FolderFileNodeType.PictureFolder, "list_cameraroll.png"},
            { FolderFileNode.FolderFileNodeType.IosPictureFolder, "list_cameraroll.png"},
            { FolderFileNode.FolderFileNodeType.IosPicture, "list_ios.png"},
            { FolderFileNode.FolderFileNodeType.Folder, "list_folder.png"},
            { FolderFileNode.FolderFileNodeType.File, "list_file.png"},
            { FolderFileNode.FolderFileNodeType.Shares, "list_shares.png"},
            { FolderFileNode.FolderFileNodeType.MyFilesSystem, "list_instance.png"},
            { FolderFileNode.FolderFileNodeType.IosFavouriteFolder, "list_favorite.png"},

        };

        public const double OpacityOnline = 1.0;
        /// <summary>
        /// Unlike OpacityOnline, this is a static field rather than a const, so it can be
        /// reassigned at runtime.
        /// </summary>
        public static double OpacityOffline = 0.5;
    }
}
