/*
 * Defines the root of a protobuf-net class hierarchy for messages exchanged with the server, plus
 * three intermediate bases: authenticated requests, anonymous requests and pushed system
 * notifications. Each ProtoInclude maps a numeric field tag to a subclass. A serialized object
 * therefore records its concrete type as a chain of nested sub-messages, one per inheritance
 * level, and the receiver rebuilds that type from the tags. Authenticated requests carry the
 * access token in their own level, so every request under that base sends the token whatever its
 * subclass.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Connections;
using BaseServer.TransportObjects.Operations.Streams;
using BaseServer.TransportObjects.SystemNotifications;
using BaseServer.TransportObjects.TL.TransportObjects.Favorites;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.TL.TransportObjects.FoldersFiles;
using BaseServer.TransportObjects.TL.TransportObjects.Inbox;
using BaseServer.TransportObjects.TL.TransportObjects.Operations;
using BaseServer.TransportObjects.TL.TransportObjects.Photos;
using BaseServer.TransportObjects.Cameraroll;
using BaseServer.TransportObjects.System;

namespace BaseServer.TransportObjects
{
    /// <summary>
    /// Tags here identify the immediate subclass on the wire and must stay unique within this
    /// class. If a number is changed, messages from peers that use the old number deserialize as
    /// the wrong type or as the bare base. The order of the attributes does not matter; only the
    /// numbers do.
    /// </summary>
    [DataContract]
    [Serializable]
    [ProtoContract]
    [ProtoInclude(2, typeof (BaseAnonymousRequest))]
    [ProtoInclude(4, typeof (StreamResponseMsg))]
    [ProtoInclude(5, typeof(MonthsWithPhotosResponse))]
    [ProtoInclude(6, typeof(StreamTransportMsg))]
    [ProtoInclude(7, typeof (BaseSystemNotification))]
    [ProtoInclude(8, typeof (TLAPIResponse))]
    [ProtoInclude(1, typeof (BaseAuthenticatedRequest))]
    [ProtoInclude(9, typeof(FolderFileNode))]
    [ProtoInclude(10, typeof (BaseSystemObject))]
    [ProtoInclude(11, typeof(TLSelectInstanceResponse))]
    public class BaseTransportObject
    {
    }

    // Subclass tags share this level's number space with the member tag 18 of InstanceAccessToken,
    // so a new request type needs a number that neither uses.
    [ProtoContract]
    [ProtoInclude(32, typeof (SetDeviceSettingRequest))]
    [ProtoInclude(31, typeof (ErasePhotoDBRequest))]
    [ProtoInclude(30, typeof (GetIndexerFoldersRequest))]
    [ProtoInclude(29, typeof (AddRemoveIndexerFolderRequest))]
    [ProtoInclude(33, typeof(GetDeviceSettingRequest))]
    [ProtoInclude(25, typeof(GetInboxNodeRequest))]
    [ProtoInclude(26, typeof(SendingToInboxRequest))]
    [ProtoInclude(23, typeof(GetMonthsWithPhotosRequest))]
    [ProtoInclude(13, typeof (GetFavoritesRequest))]
    [ProtoInclude(27, typeof(UploadFilesToS3Request))]
    [ProtoInclude(1, typeof (DeleteFilesFoldersRequest))]
    [ProtoInclude(2, typeof (SingleNodeRelatedRequest))]
    [ProtoInclude(5, typeof (DownloadRequest))]
    [ProtoInclude(6, typeof (SALFileOperationStateRequest))]
    [ProtoInclude(8, typeof (ShareRelatedRequest))]
    [ProtoInclude(10, typeof (PhotosByMonthRequest))]
    [ProtoInclude(11, typeof (PhotosPrecedingRequest))]
    [ProtoInclude(12, typeof (AddRemoveFavoriteRequest))]
    [ProtoInclude(14, typeof (GetAlbumsRequest))]
    [ProtoInclude(15, typeof (GetNumAlbumsRequest))]
    [ProtoInclude(16, typeof (GetPhotosInAlbumRequest))]
    [ProtoInclude(17, typeof (GetNumInAlbumRequest))]
    [ProtoInclude(20, typeof(SALFileOperationUserCommandRequest))]
    [ProtoInclude(21, typeof(RenameFileFolderRequest))]
    [ProtoInclude(22, typeof(MoveCopyFileFolderRequest))]
    [ProtoInclude(24, typeof(ReadFileRequest))]
    [ProtoInclude(28, typeof(ChangeShareRequest))]
    [ProtoInclude(34, typeof(GetPhotoPathRequest))]
    public class BaseAuthenticatedRequest : BaseTransportObject
    {
        public BaseAuthenticatedRequest()
        {
        }

        // Subclass constructors reach this through base(...), so each authenticated request built
        // that way carries its token.
        public BaseAuthenticatedRequest(RemoteInstanceAccessToken remoteInstanceAccessToken)
        {
            this.InstanceAccessToken = remoteInstanceAccessToken;
        }

        [ProtoMember(18)]
        public RemoteInstanceAccessToken InstanceAccessToken { get; set; }
    }

    /// <summary>
    /// This class holds no fields of its own, so its two subclasses are told apart only by tags 5
    /// and 2.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(5, typeof (UpdateUnassignedShareRequest))]
    [ProtoInclude(2, typeof (TLSelectInstanceMessage))]
    public class BaseAnonymousRequest : BaseTransportObject
    {
    }

    [ProtoContract]
    [ProtoInclude(1, typeof (InstanceConnectionStateChangedPushMsg))]
    [ProtoInclude(2, typeof (InstanceShouldReloadPushMsg))]
    public class BaseSystemNotification : BaseTransportObject
    {
        public BaseSystemNotification()
        {
        }
    }
}
