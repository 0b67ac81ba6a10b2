namespace SharedClasses.Defines
{
    /// <summary>
    /// The kind of storage a node path leads to.
    /// </summary>
    public enum StorageType
    {
        INVALID = 0,
        ROOT,
        LOCAL_ROOT,
        FILE_SYSTEM,
        SYMLINK,
        REMOTE_INSTANCE,
        SHARES,
        SHARE_ALBUM,
        CAMERAROLL,
        ALBUM_IMAGE,
        FAVORITES,
        INBOX,
        AWS_S3_BUCKET,
        AWS_S3_FILE_SYSTEM_NODE,
        DALRAVIA_DATA,
        DALRAVIA_TEMP,
        DALRAVIA_USER,
        DALRAVIA_USER_PROFILE,
        DALRAVIA_USER_SETTINGS,

        // What DataAccess.StorageTypeFromDB names a shared file or folder: a file system node.
        SHARE_FILE = FILE_SYSTEM,
        SHARE_FOLDER = FILE_SYSTEM
    }
}
