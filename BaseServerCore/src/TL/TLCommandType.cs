/*
 * Numbers every TL command, grouped by hundreds: program version at 0, browser operations in the
 * 200s, instance selection and stream control in the 300s, photos in the 400s, favorites in the
 * 500s, inbox in the 600s and the tray at 700.
 */
namespace BaseServer.Core.TL
{
    public enum TLCommandType
    {
        /// <summary>
        /// Each member has an explicit number. Adding or reordering members therefore leaves
        /// existing values unchanged, while editing a number changes which command that number
        /// names.
        /// </summary>
        ProgramVersion = 0,

        BrowserDelete = 200,
        BrowserNodeExists = 201,
        BrowserCreateDirectory = 202,
        BrowserNodeDetails = 203,
        BrowserGetChildren = 204,
        BrowserDownload = 206,
        BrowserCreateShare = 210,
        BrowserChangeShare = 211,
        BrowserUpload = 213,
        BrowserGetAllShares = 216,
        BrowserRemoveShare = 217,
        BrowserFileOperationState = 221,
        BrowserFileOperationUserCommand = 223,
        BrowserSquareIcon = 225,
        BrowserUpdateUnassignedShare = 227,
        BrowserRenameFileFolder = 229,
        BrowserMoveCopyAsync = 230,
        BrowserDownloadTo = 231,
        BrowserSquareIconToStream = 232,
        BrowserReadFile = 233,
        BrowserPushFilesToS3 = 234,

        TLSelectInstance = 300,
        TLConfirmStreamChunk = 301,
        TLCloseStream = 302,

        PhotosMonthsWithPhotos = 400,
        PhotosByMonth = 401,
        PhotosScaledImage = 402,
        PhotosPrecedingFollowing = 403,
        PhotosGetAlbums = 404,
        PhotosNumAlbums = 405,
        PhotosGetPhotosInAlbum = 406,
        PhotosNumPhotosInAlbum = 407,
        PhotosScaledImageToStream = 408,
        PhotoIndexingDone = 409,
        PhotosAddFolderToIndex = 420,
        PhotosRemoveFolderFromIndex = 421,
        PhotosGetIndexFolders = 422,
        PhotosGetIndexerSetting = 423,
        PhotosSetIndexerSetting = 424,
        PhotosEraseDB = 425,
        PhotosGetPhotoPath = 426,

        GetFavorites = 500,
        AddFavorite = 501,
        RemoveFavorite = 502,

        GetInboxNode = 600,
        SendingToInbox = 601,

        TrayMessage = 700,
    }
}
