/*
 * Declares the remote-facing API. Every call except SendTLSelectInstanceRequest carries a
 * RemoteInstanceAccessToken instead of the VerifiedAuthenticationToken that the component
 * interfaces take, and many mirror a component method by name, such as AddFavorite or
 * GetNumAlbums. To the storage calls inherited from ITLAPI_StorageNode it adds favorites, photo
 * indexer control, photo browsing, share management and file operation tracking.
 */
using System;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Shares;
using BaseServer.TransportObjects.Operations.Transfers;
using BaseServer.TransportObjects.Operations.Connections;

namespace BaseServer.Core.TL
{
    public interface ITLAPI : ITLAPI_StorageNode
    {
        TLAPIResponse AddFavorite(string nodePath, RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceID);
        TLAPIResponse RemoveFavorite(string nodePath, RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceID);
        TLAPIResponseFolderFileNode GetFavorites(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceID);

        /// <summary>
        /// The indexer setting calls name the target instance explicitly, while IndexingDone takes
        /// only the token.
        /// </summary>
        TLAPIResponse SetPhotoIndexerSetting(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceId, DeviceSetting setting);
        TLAPIResponseDeviceSetting GetPhotoIndexerSetting(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetinstanceId);
        TLAPIResponseBool IndexingDone(RemoteInstanceAccessToken remoteInstanceAccessToken);
        TLAPIResponse AddPhotoIndexerPath(RemoteInstanceAccessToken remoteInstanceAccessToken, string pathToIndex);
        TLAPIResponse RemovePhotoIndexerPath(RemoteInstanceAccessToken remoteInstanceAccessToken, string pathToRemove);
        TLAPIResponseStringList GetPhotoIndexerPaths(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceID);
        TLAPIResponse ErasePhotoIndexerData(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceID);

        /// <summary>
        /// Unlike MonthsWithPhotos, PhotosByMonth takes no target instance id. Its startIndex and
        /// count read one year and month a page at a time, and shareId names a share.
        /// </summary>
        TLAPIResponseFolderFileNode PhotosPrecedingFollowing(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath, int numBefore, int numAfter, bool isAlbumView);
        TLAPIResponseDoubleIndexDictionary MonthsWithPhotos(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceID);
        TLAPIResponseFolderFileNode PhotosByMonth(RemoteInstanceAccessToken remoteInstanceAccessToken, int year, int month, int startIndex, int count, Guid shareId);
        /// <summary>
        /// Album calls are read a page at a time through index and count. GetNumAlbums and
        /// GetNumInAlbum return the totals as a TLAPIResponseLong.
        /// </summary>
        TLAPIResponseFolderFileNode GetAlbums(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid instanceId, int index, int count, Guid shareId);
        TLAPIResponseLong GetNumAlbums(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid instanceId, Guid shareId);
        TLAPIResponseFolderFileNode GetPhotosInAlbum(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid instanceId, int index, int count, Guid shareId, string albumTitle);
        TLAPIResponseLong GetNumInAlbum(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid instanceId, Guid shareId, string albumTitle);
        TLAPIResponseFolderFileNode GetPhotoPath(RemoteInstanceAccessToken remoteInstanceAccessToken, string photoID);

        /// <summary>
        /// Share management: list all shares, remove one by its id, or set the
        /// StorageAccessPermissions of a share on a target instance.
        /// </summary>
        TLAPIResponseShares GetAllShares(RemoteInstanceAccessToken remoteInstanceAccessToken);
        TLAPIResponse RemoveShare(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid shareId);
        TLAPIResponse ChangeShare(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceId, Guid targetShareId, StorageAccessPermissions access);

        /// <summary>
        /// A file operation is addressed by its string id, both for reading its state and for
        /// sending it a FileOpUserCommand.
        /// </summary>
        TLAPIResponseFileOpState FileOperationState(RemoteInstanceAccessToken remoteInstanceAccessToken, string fileOperationId);
        TLAPIResponse FileOperationUserCommand(RemoteInstanceAccessToken remoteInstanceAccessToken, string fileOperationId, FileOpUserCommand command);

        /// <summary>
        /// The only call here that takes no access token. It sends a select-instance request to a
        /// remote instance id with the given timeout.
        /// </summary>
        TLSelectInstanceResponse SendTLSelectInstanceRequest(Guid remoteInstanceId, int timeout);
    }
}
