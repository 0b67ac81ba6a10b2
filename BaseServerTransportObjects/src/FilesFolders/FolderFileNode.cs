/*
 * Carries one storage node across the wire with protobuf-net, using the numbered tags as its wire
 * identity. Enum-valued data (type, permissions, OS) is serialized as plain integer members, and
 * typed properties convert to and from them on each access. Extra metadata goes into a keyed
 * string dictionary through AddProperty, which encodes dates in a space-separated text form that
 * DateTimeFromString reads back. The parent path and the leading instance GUID are not stored;
 * they are worked out from path strings whenever they are asked for.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

using ProtoBuf;

using SharedClasses.Helper;
using SharedClasses.Defines;

//===================================================================
//
// This file defines the core data structure class 
// 
// This data structure is used for all data exchanged with the BaseServer.
// 
//
//===================================================================
/*--------------------------------------------------------------------
 * 
 * Name:        FolderFileNode
 * 
 * Description: Core data container for sending file system information over the
 *              network
 *  
--------------------------------------------------------------------*/
namespace BaseServer.TransportObjects.FilesFolders
{
    /* FolderFileNode
     * 
     *     Core data storage class
     *     
     */
    [ProtoContract, Serializable()]
    public class FolderFileNode
        : BaseTransportObject
    {
        #region Constructors /Destructors
        //
        // Default constructor for protbuff and default 
        // instantiators
        //
        public FolderFileNode()
        {
            // Id stays null here, so ToString returns null and ParentFolderId hands a null path to
            // PathHelper until Id is assigned.
            UpdatedAt = DateTime.MinValue;
        }   // public FolderFileNode()

        //
        // Quick constructor based upon the node ID
        //
        public FolderFileNode(string nodeID)
        {
            // Only the Id and timestamp are set; _type stays 0 (Type reads NONE), IsDirectory
            // stays false (IsFile reads true) and Properties stays null until AddProperty runs.
            Id          = nodeID;
            UpdatedAt   = DateTime.MinValue;
        }   //      public FolderFileNode(string nodeID)
        #endregion // Constructors / Destructors

        #region Object Overrides
        public override string ToString()
        {
            // Returns the raw Id string, so two nodes with the same Id print identically whatever
            // their other fields hold.
            return Id;
        }   // END    public override string ToString()
        #endregion // Object Overrides

        #region utilities
        /// <summary>
        /// Writes Year, Month, Day, Hour, Minute, Second and Millisecond in that order, separated
        /// by single spaces and without zero padding; DateTime.MinValue gives "1 1 1 0 0 0 0".
        /// Ticks below a millisecond and the DateTimeKind are not written.
        /// </summary>
        private static string DateTimeToString( DateTime sourceDate )
        {
            string tempDateTime = string.Empty;

            tempDateTime = tempDateTime + sourceDate.Year + " ";
            tempDateTime = tempDateTime + sourceDate.Month + " ";
            tempDateTime = tempDateTime + sourceDate.Day + " ";
            tempDateTime = tempDateTime + sourceDate.Hour + " ";
            tempDateTime = tempDateTime + sourceDate.Minute + " ";
            tempDateTime = tempDateTime + sourceDate.Second + " ";
            tempDateTime = tempDateTime + sourceDate.Millisecond;

            return(tempDateTime);
        }   // END     private static string DateTimeToString( DateTime sourceDate )

        /// <summary>
        /// Reverses DateTimeToString by splitting on spaces and parsing the first seven parts in
        /// the same order; any parts after the seventh are ignored. A null source, fewer than seven
        /// parts, non-numeric text or an out-of-range component is caught and returns
        /// DateTime.MinValue, so that value cannot be told apart from a stored "1 1 1 0 0 0 0".
        /// </summary>
        public static DateTime DateTimeFromString( string source )
        {
            try
            {
                string[]    stringSplit = source.Split(' ');

                return(new DateTime(int.Parse(stringSplit[0]),
                                    int.Parse(stringSplit[1]),
                                    int.Parse(stringSplit[2]),
                                    int.Parse(stringSplit[3]),
                                    int.Parse(stringSplit[4]),
                                    int.Parse(stringSplit[5]),
                                    int.Parse(stringSplit[6])));
            }
            catch
            {
                return(new DateTime());
            }
        }   // END     public static DateTime DateTimeFromString( string source )
        #endregion // utilities

        #region Core Properties
        /* All Folder/File Nodes
         * 
         * We need just a few pieces of information to identify
         * all folders and file. We identify Parent ID references
         * based upon the ID
         */
        [ProtoMember(1)]
        public string Id { get; set; }

        /// <summary>
        /// Tag numbers, not property names, identify fields on the wire, so changing or reusing a
        /// number breaks data exchanged with peers that use the existing numbering.
        /// </summary>
        [ProtoMember(2)]
        public string Title { get; set; }

        [ProtoMember(3)]
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Not a ProtoMember, so it is never sent. A new PathHelper is built from the current Id on
        /// every read, and the result follows any later change to Id.
        /// </summary>
        public string ParentFolderId
        {
            get
            {
                PathHelper pathHelper = new PathHelper(Id);

                return(pathHelper.ParentPath());
            }
        }   // END     public string ParentFolderId
        #endregion // Core Properties

        #region File Size and Preview
        [ProtoMember(4)]
        public long FileSize { get; set; }

        [ProtoMember(6)]
        public Boolean ImagePreview
        {
            get;
            set;
        }   // END   public Boolean ImagePreview
        #endregion // File Size and Preview

        #region Node Types
        /* Node Types
         * 
         * Node types - we use these to identify what
         * type of device we are processing. If they
         * mix and match, we can easily define the source
         */
        [global::System.Runtime.Serialization.DataContractAttribute(Name = "FolderFileNodeType"), Flags]
        [Serializable()]
        [ProtoContract]
        public enum FolderFileNodeType : int
        {
            /// <summary>
            /// Values are distinct codes grouped in bands of hundreds (drives 5xx, directories 6xx
            /// and so on), not separate bits, so compare them with ==. For example DRIVE |
            /// DIRECTORY is 500 | 600 = 1020, which equals CAMERAROLL_ALBUM, and
            /// DRIVE_OPTICAL.HasFlag(DRIVE) is true because 501 &amp; 500 = 500.
            /// </summary>
            NONE                      = 0,
            ROOT                      = 10,
            INSTANCE                  = 100,
            DRIVE                     = 500,
            DRIVE_OPTICAL             = 501,
            DRIVE_HARDDISK            = 502,
            DRIVE_NETWORK             = 503,
            DRIVE_REMOVABLE           = 504,
            DRIVE_FLASHMEMORYCARD     = 505,
            DIRECTORY                 = 600,
            DIRECTORY_PHOTOS          = 601,
            DIRECTORY_DOWNLOADS       = 602,
            DIRECTORY_MUSIC           = 603,
            DIRECTORY_SYSTEM_MOBILE   = 604,
            DIRECTORY_DESKTOP         = 606,
            DIRECTORY_DOCUMENTS       = 607,
            DIRECTORY_VIDEOS          = 608,
            DIRECTORY_SYSTEM          = 609,
            DIRECTORY_GAMES           = 610,
            FILE                      = 700,
            /// <summary>
            /// Declared after FILE, but 612 falls in the 600 directory band.
            /// </summary>
            FAVORITES_FOLDER          = 612,
            SHARES_FOLDER             = 900,
            SHARE                     = 901,
            CAMERAROLL_FOLDER         = 1000,
            CAMERAROLL_ALBUMS_FOLDER  = 1010,
            CAMERAROLL_ALBUM          = 1020,
            CAMERAROLL_YEAR           = 1030,
            CAMERAROLL_MONTH          = 1040,
            INBOX_FOLDER              = 1100,
            LABEL                     = 4000,
            LINK                      = 5000,

            // The names the server and its components use for the same kinds.
            Unknown                   = NONE,
            OS_UNKNOWN                = NONE,
            FS_ROOT                   = ROOT,
            Root_node                 = ROOT,
            ROOT_ITEM                 = ROOT,
            Local_Root_Node           = INSTANCE,
            OS_DRIVE                  = DRIVE,
            OS_CDROM                  = DRIVE_OPTICAL,
            OS_FIXED                  = DRIVE_HARDDISK,
            LocalDriveNode            = DRIVE_HARDDISK,
            OS_NETWORK                = DRIVE_NETWORK,
            SambaStorageNode          = DRIVE_NETWORK,
            OS_REMOVABLE              = DRIVE_REMOVABLE,
            FS_FOLDER                 = DIRECTORY,
            FileSystem                = DIRECTORY,
            PROJECT                   = DIRECTORY,
            OS_PICTURES               = DIRECTORY_PHOTOS,
            OS_MUSIC                  = DIRECTORY_MUSIC,
            OS_DESKTOP                = DIRECTORY_DESKTOP,
            OS_MYDOCUMENTS            = DIRECTORY_DOCUMENTS,
            OS_VIDEOS                 = DIRECTORY_VIDEOS,
            OS_SYSTEM                 = DIRECTORY_SYSTEM,
            FS_FILE                   = FILE,
            GENERIC_FILE              = FILE,
            Photo                     = FILE,
            AlbumFolderFile           = FILE,
            Favorites                 = FAVORITES_FOLDER,
            Shares                    = SHARES_FOLDER,
            Share                     = SHARE,
            CameraRoll                = CAMERAROLL_FOLDER,
            CameraRollFolder          = CAMERAROLL_FOLDER,
            AlbumFolder               = CAMERAROLL_ALBUM,
            MEDIA_ALBUM               = CAMERAROLL_ALBUM,
            YearFolder                = CAMERAROLL_YEAR,
            MonthFolder               = CAMERAROLL_MONTH,
            FS_INBOX                  = INBOX_FOLDER,
            IN_BASKET                 = INBOX_FOLDER,
            SymbolicLink              = LINK,
            SYMLINK                   = LINK,
            // The names the app uses for the same kinds; the app's icons tell DriveRam, the
            // iOS folders and IosPicture apart, which nothing on the server side produces.
            DriveCD                   = DRIVE_OPTICAL,
            DriveFixed                = DRIVE_HARDDISK,
            DriveRam                  = 506,
            DriveRemote               = DRIVE_NETWORK,
            DriveRemovable            = DRIVE_REMOVABLE,
            DriveUnknown              = DRIVE,
            Folder                    = DIRECTORY,
            File                      = FILE,
            DownloadsFolder           = DIRECTORY_DOWNLOADS,
            IosDownloadsFolder        = 611,
            MusicFolder               = DIRECTORY_MUSIC,
            IosPicture                = 701,
            FavoriteRoot              = FAVORITES_FOLDER,
            IosFavouriteFolder        = FAVORITES_FOLDER,
            SharesRoot                = SHARES_FOLDER,
            FL_VFS_FILESHARE          = SHARE,
            PictureFolder             = CAMERAROLL_FOLDER,
            IosPictureFolder          = 1001,
            MyFilesSystem             = INSTANCE,
            Link                      = LINK,
            // A list entry that is no storage node, so it is not copied or shared.
            BackgroundJob             = LABEL,

            VirtualStorageNode        = 1200,
            DALRAVIA_SYSTEM_FOLDER    = 2000,
            DALRAVIA_SYSTEM_FILE,
            DALRAVIA_CONFIG_FOLDER,
            DALRAVIA_CONFIG_FILE,
            DALRAVIA_LOG_FOLDER,
            DALRAVIA_LOG_FILE,
            DALRAVIA_CLIENT_INSTALLER,
            DALRAVIA_WORKING_FOLDER_FILE,
            DALRAVIA_WORKING_FOLDER_CONTAINER,
            DALRAVIA_WORKING_FOLDER_CONTAINER_CANDIDATE,
            DALRAVIA_WORKING_FOLDER_CONTAINER_NONPROJECT,
            DALRAVIA_WORKING_FOLDER_CONTAINER_MIGRATION,
            DALRAVIA_WORKING_DEFAULT_ALBUM,
            DALRAVIA_WORKING_DEFAULT_ALBUM_ALBUM,
            DALRAVIA_WORKING_DEFAULT_ALBUM_ALBUM_IMAGE,
            DALRAVIA_WORKING_DEFAULT_ALBUM_ALBUM_CACHE,
            DALRAVIA_WORKING_FOLDER_OLD_FILES,
            DALRAVIA_WORKING_FOLDER_FILE_BACKUP,
            DALRAVIA_TEMP_ZIP_CONTAINER,
            DALRAVIA_USER_INBOX,
            DALRAVIA_USER_INBOX_FILE,
            DALRAVIA_USER_PROFILE,
            DALRAVIA_USER_SETTINGS,
        }   // END enum FolderFileNodeType

        /// <summary>
        /// Public so the serializer can read and write it under tag 7; code should normally go
        /// through Type, which maps this integer to the enum.
        /// </summary>
        [ProtoMember(7)]
        public int  _type
        {
            get;
            set;
        }   // END     public int _type

        [ProtoIgnore()]
        public FolderFileNodeType Type
        {
            get
            {
                try
                {
                    // A stored 0, the default for a node whose Type was never set, reads back as
                    // NONE.
                    return (FolderFileNodeType)_type;
                }
                catch (InvalidCastException)
                {
                    if (IsDirectory)
                    {
                        return (FolderFileNodeType.DIRECTORY);
                    }
                    return (FolderFileNodeType.NONE);
                }
            }
            set
            {
                // Writing Type is the only path that changes the serialized tag 7 value apart from
                // setting _type directly.
                _type = (int)value;
            }
        }   // END     public FolderFileNodeType Type
        #endregion // Node Types

        #region Directory/File
        // Simple binary flag to denote whether we are a directory or a
        // file object
        [ProtoMember(8)]
        public Boolean IsDirectory
        {
            get;
            set;
        }   // END     public Boolean IsDirectory

        /// <summary>
        /// Derived and not serialized; it is simply the inverse of IsDirectory, so a node whose
        /// flag was never set counts as a file whatever its Type says.
        /// </summary>
        public Boolean IsFile
        {
            get
            {
                return(!IsDirectory);
            }
        }   // END     public Boolean IsFile
        #endregion // Directory/File

        #region File Type
        // we can name a specific file type, like PDF, or
        // simply camera image or something
        [ProtoMember(10)]
        public string DocTypeName
        {
            get;
            set;
        }   // END     public string DocTypeName
        #endregion // File Type

        #region System Settings

        /// <summary>
        /// Same pattern as _type: the integer goes on the wire under tag 12, and Permissions
        /// converts it to and from StorageAccessPermissions.
        /// </summary>
        [ProtoMember(12)]
        public int _permissions
        {
            get;
            set;
        }   // END     public int _permissions

        [ProtoIgnore]
        public StorageAccessPermissions Permissions
        {
            get
            {
                try
                {
                    return ((StorageAccessPermissions)_permissions);
                }
                catch (InvalidCastException)
                {
                    return (StorageAccessPermissions.NONE);
                }
            }
            set
            {
                _permissions = (int)value;
            }
        }   // END     public StorageAccessPermissions Permissions

        /// <summary>
        /// Nullable so that a value that was never reported stays distinct from an explicit false
        /// on both sides of the exchange.
        /// </summary>
        [ProtoMember(13)]
        public bool? IsOnline
        {
            get;
            set;
        }   // END     public bool? IsOnline

        [ProtoMember(14)]
        public bool? IsMyInstance
        {
            get;
            set;
        }   // END     public bool? IsMyInstance

        /// <summary>
        /// Nullable integer form of OS under tag 15; null means no OS was recorded.
        /// </summary>
        [ProtoMember(15)]
        public int? _os
        {
            get;
            set;
        }   // END     public int? _os

        [ProtoIgnore()]
        public OSType OS
        {
            get
            {
                try
                {
                    // A null _os reads as OSType.NONE. Once the setter has run, _os is never null
                    // again, because it always stores a value.
                    if (_os != null)
                    {
                        return ((OSType)_os);
                    }
                    return(OSType.NONE);
                }
                catch (InvalidCastException)
                {
                    return (OSType.NONE);
                }
            }
            set
            {
                _os = (int)value;
            }
        }   // END     public OSType OS

        [ProtoMember(16)]
        public string OwnerName
        {
            get;
            set;
        }   // END     public string OwnerName

        [ProtoMember(17)]
        public bool? TemporaryOwner
        {
            get;
            set;
        }   // END     public bool? TemporaryOwner

        [ProtoMember(18)]
        public string BaseServerVersion
        {
            get;
            set;
        }   // END     public string BaseServerVersion
        #endregion // System Settings

        #region Sub Folders?

        /// <summary>
        /// Unlike the nullable flags above, this is a plain bool, so "unknown" and "no subfolders"
        /// both arrive as false.
        /// </summary>
        [ProtoMember(19)]
        public bool HasSubFolders
        {
            get;
            set;
        }   // END     public bool HasSubFolders

        #endregion // Sub Folders?

        #region Properties

        /// <summary>
        /// Members without an explicit value continue from the previous one: PictureOrientation =
        /// 1, IsCamerarollImage = 2, PreviewPictureIDs = 3 and FavoriteLinkID = 11. These numbers
        /// are what the dictionary keys carry, so reordering or inserting members changes the
        /// meaning of stored keys.
        /// </summary>
        public enum FolderFileProperty
        {
            PictureDateTaken        = 0,
            PictureOrientation        ,
            IsCamerarollImage         ,
            PreviewPictureIDs         ,
            IsFavorite              = 10,
            FavoriteLinkID            ,
            CreationDate            = 20,

            // The serializer knows only the values above, so the other names share them.
            DATE_TAKEN                  = PictureDateTaken,
            CAMERAROLL_DATE_TAKEN       = PictureDateTaken,
            THUMBNAIL_ALREADY_PREPARED  = IsCamerarollImage,
            CAMERAROLL_ID_LIST          = PreviewPictureIDs,
            F_ISFAVORITE                = IsFavorite,
        };  // END enum FolderFileProperty

        /// <summary>
        /// Stays null until the first AddProperty call, or until a received message contains
        /// entries, so readers must check for null before looking up keys.
        /// </summary>
        [ProtoMember(20)]
        public Dictionary<FolderFileProperty, string> Properties
        {
            get;
            set;
        }   // END     public Dictionary<FolderFileProperty, string> Properties

        /// <summary>
        /// Stores the date in DateTimeToString form, for example for CreationDate, so it must be
        /// read back with DateTimeFromString rather than DateTime.Parse.
        /// </summary>
        public void AddProperty(FolderFileProperty  property,
                                DateTime            content)
        {
            AddProperty(property,
                        DateTimeToString(content));
        }   // END     public void AddProperty(FolderFileProperty  property,

        public void AddProperty(FolderFileProperty  property,
                                string              content)
        {
            // The dictionary is created on first use, so callers never need to set it up
            // themselves.
            if( Properties == null )
            {
                Properties = new Dictionary<FolderFileProperty, string>();
            }   // if( Properties == null )

            // The ContainsKey check gives overwrite semantics: adding a key a second time replaces
            // its value instead of throwing the ArgumentException that Dictionary.Add raises for a
            // duplicate key.
            if( Properties.ContainsKey(property) == true )
            {
                Properties[property] = content;
            }   // if( Properties.ContainsKey(property) == true )
            else
            {
                Properties.Add(property,
                               content);
            }   // if( Properties.ContainsKey(property) == true )
        }   // END     public void AddProperty(FolderFileProperty  property,
        #endregion // Properties

        #region Instance ID
        /// <summary>
        /// Treats the first non-empty slash-separated segment as the instance GUID. Because empty
        /// entries are removed, "/{guid}/x" and "{guid}/x" both yield the GUID.
        /// </summary>
        public static global::System.Guid InstanceIDFromNodePath( string nodePath )
        {
            // Null or empty input returns Guid.Empty, the same value returned for every other
            // failure, so callers test against Guid.Empty.
            if( string.IsNullOrEmpty(nodePath) == true )
            {
                return (global::System.Guid.Empty);
            }   // if( string.IsNullOrEmpty(nodePath) == true )

            string[]    nodeSplit = nodePath.Split(new char[] { '/' },
                                                   StringSplitOptions.RemoveEmptyEntries);

            // A path made only of slashes, such as "///", splits into zero entries and ends here
            // with Guid.Empty.
            if (nodeSplit.Length >= 1)
            {
                global::System.Guid instanceID;

                // Only the first segment is tried, so a path whose first segment is not a GUID,
                // such as a bare folder name, returns Guid.Empty even if a later segment would
                // parse.
                if (Guid.TryParse(nodeSplit[0],
                                  out instanceID) == true)
                {
                    return (instanceID);
                }   // if (Guid.TryParse(nodeSplit[0],
                    else
                    {
                        return (global::System.Guid.Empty);
                    }// if (Guid.TryParse(nodeSplit[0],
            }   // if (nodeSplit.Length >= 1)
            else
            {
                return (global::System.Guid.Empty);
            }   // if (nodeSplit.Length >= 1)
        }   // END     public static System.Guid InstanceIDFromNodePath( string nodePath )
        #endregion // Instance ID
    }   // CLASS    public class FolderFileNode
}   // NAMESPACE    BaseServer.TransportObjects.FilesFolders
