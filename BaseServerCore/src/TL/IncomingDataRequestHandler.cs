/*
 * Turns serialized requests from a remote instance into calls on a local Instance and returns
 * serialized replies. HandleRequest picks a handler by command type. Each handler uses
 * BinarySerialization to read the bytes into the request type it expects, passes the access token
 * and fields to one Instance method, and serializes what comes back. The handlers share only the
 * Instance given at construction and the remote instance id, which only the node-details handler
 * reads. The target instance id comes, depending on the handler, from the request, from a node
 * path, from the access token, or from the local instance.
 */
using System;
using System.Linq;

using BaseServer.TransportObjects;
using BaseServer.TransportObjects.Authentication;
using BaseServer.TransportObjects.Cameraroll;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Shares;
using BaseServer.TransportObjects.Operations.Transfers;
using BaseServer.TransportObjects.Photos;
using BaseServer.TransportObjects.TL.TransportObjects.FoldersFiles;
using BaseServer.TransportObjects.TL.TransportObjects.Photos;
using SharedClasses.Authentication;
using SharedClasses.CallbackInterfaces;
using SharedClasses.IO;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.TL.TransportObjects.Operations;
using BaseServer.TransportObjects.Cameraroll.QueryConstraints;
using BaseServer.TransportObjects.Serialization;
using BaseServer.TransportObjects.Api;
using BaseServer.TransportObjects.FilesFolders.SAL;
using BaseServer.TransportObjects.User;
using BaseServer.TransportObjects.TL.TransportObjects.Favorites;
using BaseServer.TransportObjects.System;

namespace BaseServer.Core.TL
  {
  /// <summary>
  /// Keeps the context that every request is executed in: the local Instance that does the work and
  /// the id of the remote peer supplied by the caller; the handler methods themselves hold no state
  /// between calls.
  /// </summary>
  internal class IncomingDataRequestHandler
    {
    /// <summary>
    /// Every handler except the version query delegates to this instance; it is set once in the
    /// constructor and never replaced.
    /// </summary>
    private readonly Instance handlingInstance;

    /// <summary>
    /// The public setter lets the owner change the peer id after construction; a new value only
    /// affects later node-details requests, since HandleGetNodeRequest is the sole reader.
    /// </summary>
    public Guid RemoteInstanceId { get; set; }

    /// <summary>
    /// Stores both values as given; no request is read or validated here.
    /// </summary>
    internal IncomingDataRequestHandler(Instance handlingInstance, Guid remoteInstanceId)
      {
      this.handlingInstance = handlingInstance;
      RemoteInstanceId = remoteInstanceId;
      }

    /// <summary>
    /// Dispatches a request to the matching handler.
    /// </summary>
    /// <param name="requestHeader">An object that contains the header or the request.</param>
    /// <param name="requestData">The serialized authenticated request message.</param>
    /// <returns>A serialized response ready to be sent to the client, or null if the command is not recognized.</returns>
    internal byte[] HandleRequest( TLCommandHeader requestHeader, byte[] requestData )
      {
      // The switch is the whole routing table: a new command needs both a case here and a handler
      // method, and a command without a case reaches default and yields null, not a serialized
      // error response.
      switch( requestHeader.Command )
        {
        case TLCommandType.BrowserRenameFileFolder: 
          return HandleRenameFileFolderRequest( requestData );
        case TLCommandType.BrowserUpdateUnassignedShare:
          return HandleBrowserUpdateUnassignedShareRequest( requestData );
        case TLCommandType.BrowserGetChildren: 
          return HandleGetChildrenRequest( requestData );
        case TLCommandType.BrowserMoveCopyAsync: 
          return HandleBeginMoveCopyFileFolderRequest( requestData );
        case TLCommandType.BrowserFileOperationUserCommand: 
          return HandleFileOperationUserCommandRequest( requestData );
        case TLCommandType.BrowserRemoveShare: 
          return HandleBrowserRemoveShareRequest( requestData );
        case TLCommandType.BrowserFileOperationState: 
          return HandleFileOperationStateRequest( requestData );
        case TLCommandType.BrowserDelete: 
          return HandleDeleteRequest( requestData );
        case TLCommandType.BrowserCreateDirectory: 
          return HandleCreateDirectoryRequest( requestData );
        case TLCommandType.BrowserNodeExists: 
          return HandleNodeExistsRequest( requestData );
        case TLCommandType.BrowserNodeDetails:
          return HandleGetNodeRequest( requestData );
        case TLCommandType.BrowserCreateShare: 
          return HandleCreateShareRequest( requestData );
        case TLCommandType.BrowserChangeShare: 
          return HandleChangeShareRequest( requestData );
        case TLCommandType.BrowserGetAllShares: 
          return HandleGetAllSharesRequest( requestData );
        case TLCommandType.PhotosEraseDB: 
          return HandlePhotosEraseDBRequest( requestData );
        case TLCommandType.PhotosGetIndexerSetting: 
          return HandlePhotosGetIndexerSettingRequest( requestData );
        case TLCommandType.PhotosSetIndexerSetting: 
          return HandlePhotosSetIndexerSettingRequest( requestData );
        case TLCommandType.PhotoIndexingDone: 
          return HandleIndexingDoneRequest( requestData );
        case TLCommandType.PhotosAddFolderToIndex: 
          return HandlePhotosAddFolderToIndexRequest( requestData );
        case TLCommandType.PhotosRemoveFolderFromIndex: 
          return HandlePhotosRemoveFolderFromIndexRequest( requestData );
        case TLCommandType.PhotosGetIndexFolders: 
          return HandlePhotosGetIndexFoldersRequest( requestData );
        case TLCommandType.PhotosMonthsWithPhotos: 
          return HandlePhotosMonthsWithPhotosRequest( requestData );
        case TLCommandType.PhotosByMonth: 
          return HandlePhotosByMonthRequest( requestData );
        case TLCommandType.PhotosPrecedingFollowing: 
          return HandlePhotosPrecedingFollowingRequest( requestData );
        case TLCommandType.PhotosGetAlbums: 
          return HandlePhotosGetAlbumsRequest( requestData );
        case TLCommandType.PhotosNumAlbums: 
          return HandlePhotosNumAlbumsRequest( requestData );
        case TLCommandType.PhotosGetPhotosInAlbum: 
          return HandlePhotosGetPhotosInAlbumRequest( requestData );
        case TLCommandType.PhotosNumPhotosInAlbum: 
          return HandlePhotosNumPhotosInAlbumRequest( requestData );
        case TLCommandType.PhotosGetPhotoPath: 
          return HandlePhotosGetPhotoPathRequest( requestData );
        case TLCommandType.GetFavorites:
          return HandleGetFavoritesRequest(requestData);
        case TLCommandType.AddFavorite:
          return HandleAddFavoriteRequest( requestData );
        case TLCommandType.RemoveFavorite:
          return HandleRemoveFavoriteRequest( requestData );
        // The only case that never reads requestData, so it answers regardless of what body
        // accompanies the command.
        case TLCommandType.ProgramVersion: 
          return HandleGetApplicationVersionRequest();
        // Null here is the signal for an unrecognized command, distinct from any serialized
        // response the handlers produce.
        default:
          return null;
        }
      }

    /// <summary>
    /// Targets a file operation through the FileOperationID in the request, the same kind of id
    /// that HandleFileOperationStateRequest queries; the Command value is forwarded unchanged.
    /// </summary>
    private byte[] HandleFileOperationUserCommandRequest( byte[] msgData )
      {
      var msg   = BinarySerialization.Deserialize<SALFileOperationUserCommandRequest>( msgData );
      var resp  = handlingInstance.FileOperationUserCommand( msg.InstanceAccessToken, msg.FileOperationID, msg.Command );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandleRenameFileFolderRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<RenameFileFolderRequest>( msgData );
      var resp = handlingInstance.RenameNode( msg.InstanceAccessToken, msg.SrcNodePath, msg.NewName );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    /// <summary>
    /// Passes only ShareId to the instance, with no access token, and maps the boolean result here:
    /// true gives an OK response, false gives ShareNotAssignedToUserAccount with a fixed message.
    /// </summary>
    private byte[] HandleBrowserUpdateUnassignedShareRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<UpdateUnassignedShareRequest>( msgData );
      TLAPIResponse resp;
      if( handlingInstance.UpdateUnassignedShare( msg.ShareId ) )
        resp = new TLAPIResponse( SharedClasses.Defines.TLAPIResult.OK );
      else
        resp = new TLAPIResponse( SharedClasses.Defines.TLAPIResult.ShareNotAssignedToUserAccount, "The share with the given id is not assigned to any user." );
      // Both branches produce a TLAPIResponse, so the caller always receives a serialized reply
      // from this handler.
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandleGetChildrenRequest( byte[] msgData )
      {
      var req = BinarySerialization.Deserialize<SingleNodeRelatedRequest>( msgData );
      TLAPIResponseFolderFileNode resp;
      // A null deserialization result skips the instance call and produces a
      // NotAvailableOnCurrentOS response instead, which is still serialized and returned.
      if( req != null )
        resp = handlingInstance.GetFolderChildren( req.InstanceAccessToken, req.NodePath );
      else
        resp = new TLAPIResponseFolderFileNode( SharedClasses.Defines.TLAPIResult.NotAvailableOnCurrentOS );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    /// <summary>
    /// Handles both move and copy: IsMove chooses between them, and the source nodes arrive
    /// together in JSONNodePaths, which is passed on without being parsed here.
    /// </summary>
    private byte[] HandleBeginMoveCopyFileFolderRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<MoveCopyFileFolderRequest>( msgData );
      var resp = handlingInstance.MoveCopyFileFolderAsync( msg.InstanceAccessToken, msg.JSONNodePaths, msg.DestNode, msg.IsMove );
      var binaryResponse   = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandleGetNodeRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<SingleNodeRelatedRequest>( msgData );
      // The only handler that forwards RemoteInstanceId, so GetNode receives the id of the peer
      // that sent the request along with the node path.
      var resp = handlingInstance.GetNode( msg.InstanceAccessToken, msg.NodePath, RemoteInstanceId );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    /// <summary>
    /// Shares the SingleNodeRelatedRequest type with the children, details and create-folder
    /// handlers; only the Instance method called differs.
    /// </summary>
    private byte[] HandleNodeExistsRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<SingleNodeRelatedRequest>( msgData );
      var resp = handlingInstance.FolderFileExists( msg.InstanceAccessToken, msg.NodePath );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandleCreateDirectoryRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<SingleNodeRelatedRequest>( msgData );
      var resp = handlingInstance.CreateFolder( msg.InstanceAccessToken, msg.NodePath );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandleDeleteRequest ( byte[] msgData )
      {
      var msg   = BinarySerialization.Deserialize<DeleteFilesFoldersRequest>( msgData );
      // NodePaths carries several nodes in one request, and the MoveToRecyclingBin flag is
      // forwarded as is.
      var resp  = handlingInstance.DeleteFilesFolders( msg.InstanceAccessToken, msg.NodePaths, msg.MoveToRecyclingBin );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandleFileOperationStateRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<SALFileOperationStateRequest>( msgData );
      var resp = handlingInstance.GetFileOperationState( msg.InstanceAccessToken, msg.FileOperationID );
      var binaryResponse   = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }
      
    private byte[] HandleBrowserRemoveShareRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<ShareRelatedRequest>( msgData );
      // RemoveLocalShare takes the share id before the access token, unlike most calls here, so
      // keep that order when editing.
      var resp = handlingInstance.RemoveLocalShare( msg.ShareID, msg.InstanceAccessToken );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandlePhotosEraseDBRequest( byte[] msgData )
      {
      var msg   = BinarySerialization.Deserialize<ErasePhotoDBRequest>( msgData );
      // The instance id comes from the request, not from handlingInstance.InstanceID, so the
      // request itself names whose indexer data is erased; the two setting handlers below do the
      // same.
      var resp  = handlingInstance.ErasePhotoIndexerData( msg.InstanceID, msg.InstanceAccessToken );
      var binaryResponse   = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandlePhotosGetIndexerSettingRequest( byte[] msgData )
      {
      var msg   = BinarySerialization.Deserialize<GetDeviceSettingRequest>( msgData );
      var resp  = handlingInstance.GetInstancePhotoIndexerSetting( msg.InstanceID, msg.InstanceAccessToken );
      var binaryResponse   = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandlePhotosSetIndexerSettingRequest( byte[] msgData )
      {
      var msg   = BinarySerialization.Deserialize<SetDeviceSettingRequest>( msgData );
      // Setting is forwarded unchanged; this handler does not check its value.
      var resp  = handlingInstance.SetInstancePhotoIndexerSetting( msg.InstanceID, msg.InstanceAccessToken, msg.Setting );
      var binaryResponse  = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandleIndexingDoneRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<BaseAuthenticatedRequest>( msgData );
      // The instance id is read from the access token itself, so the same token both authenticates
      // the call and names the instance whose indexing finished.
      var resp = handlingInstance.IndexingDone( msg.InstanceAccessToken, msg.InstanceAccessToken.InstanceID );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }    

    private byte[] HandlePhotosAddFolderToIndexRequest( byte[] msgData )
      {
      var msg     = BinarySerialization.Deserialize<AddRemoveIndexerFolderRequest>( msgData );
      // The owning instance id is derived from the indexer path, so the path alone decides which
      // instance's index is extended; the remove and preceding/following handlers repeat the same
      // derivation.
      var pathInstanceId = FolderFileNode.InstanceIDFromNodePath( msg.IndexerPath );
      var resp    = handlingInstance.AddPhotoIndexerPath( msg.InstanceAccessToken, pathInstanceId, msg.IndexerPath );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandlePhotosRemoveFolderFromIndexRequest( byte[] msgData )
      {
      var msg     = BinarySerialization.Deserialize<AddRemoveIndexerFolderRequest>( msgData );
      // Same derivation as when adding, so a path that was added can be removed by sending that
      // same path back.
      var pathInstanceId = FolderFileNode.InstanceIDFromNodePath( msg.IndexerPath );
      var resp    = handlingInstance.RemovePhotoIndexerPath( msg.InstanceAccessToken, pathInstanceId, msg.IndexerPath );
      var binaryResponse   = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandlePhotosGetIndexFoldersRequest( byte[] msgData )
      {
      var msg   = BinarySerialization.Deserialize<GetIndexerFoldersRequest>( msgData );
      // Unlike the add and remove handlers, this takes the instance id from the request rather
      // than deriving it from a path.
      var resp  = handlingInstance.GetPhotoIndexerPaths( msg.InstanceAccessToken, msg.InstanceID );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandlePhotosPrecedingFollowingRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<PhotosPrecedingRequest>( msgData );
      // The instance id is derived from NodePath as in the indexer-folder handlers; NumBefore,
      // NumAfter and IsAlbumView are forwarded without checks here.
      var pathInstanceId = FolderFileNode.InstanceIDFromNodePath( msg.NodePath );
      var resp = handlingInstance.GetPhotosPrecedingFollowing( msg.InstanceAccessToken, msg.NodePath, msg.NumBefore, msg.NumAfter, msg.IsAlbumView, pathInstanceId );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandlePhotosByMonthRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<PhotosByMonthRequest>( msgData );
      // Always queries the local instance's own id, whatever instance the client has in mind;
      // Year, Month, StartIndex, Count and ShareId are passed through without validation.
      var resp = handlingInstance.GetPhotosByMonth( msg.InstanceAccessToken, handlingInstance.InstanceID, msg.Year, msg.Month, msg.StartIndex, msg.Count, msg.ShareId );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandlePhotosMonthsWithPhotosRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<GetMonthsWithPhotosRequest>( msgData );
      // The only handler that builds its response object itself: the instance's return value is
      // wrapped in a MonthsWithPhotosResponse before serialization.
      var resp = new MonthsWithPhotosResponse { MonthsWithPhotos = handlingInstance.GetMonthsWithPhotos( msg.InstanceAccessToken ) };
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandlePhotosGetAlbumsRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<GetAlbumsRequest>( msgData );
      // Uses the local instance id; Index and Count are passed as given, so paging bounds are left
      // to the instance.
      var resp = handlingInstance.GetAlbumFolders( msg.InstanceAccessToken, handlingInstance.InstanceID, msg.Index, msg.Count, msg.ShareID );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandlePhotosNumAlbumsRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<GetNumAlbumsRequest>( msgData );
      // Counterpart of the album list above, with the same local instance id and ShareID, so the
      // count matches the set the list pages through.
      var resp = handlingInstance.GetNumAlbums( msg.InstanceAccessToken, handlingInstance.InstanceID, msg.ShareID );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandlePhotosGetPhotosInAlbumRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<GetPhotosInAlbumRequest>( msgData );
      // The album is chosen by its AlbumTitle string, together with the paging values and ShareID.
      var resp = handlingInstance.GetPhotosInAlbum( msg.InstanceAccessToken, handlingInstance.InstanceID, msg.Index, msg.Count, msg.ShareID, msg.AlbumTitle );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandlePhotosNumPhotosInAlbumRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<GetNumInAlbumRequest>( msgData );
      // Counts the same album that HandlePhotosGetPhotosInAlbumRequest pages through, identified
      // by ShareID and AlbumTitle.
      var resp = handlingInstance.GetNumInAlbum( msg.InstanceAccessToken, handlingInstance.InstanceID, msg.ShareID, msg.AlbumTitle );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandlePhotosGetPhotoPathRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<GetPhotoPathRequest>( msgData );
      // Only the token and PhotoID are passed; no instance id is involved in resolving the path.
      var resp = handlingInstance.GetPhotoRealPath( msg.InstanceAccessToken, msg.PhotoID );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    /// <summary>
    /// Static because it touches neither field; it calls the static Instance.GetApplicationVersion.
    /// </summary>
    private static byte[] HandleGetApplicationVersionRequest()
      {
      var resp = Instance.GetApplicationVersion();
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandleGetAllSharesRequest( byte[] msgData )
      {
      var msg   = BinarySerialization.Deserialize<BaseAuthenticatedRequest>( msgData );
      // The local instance id comes before the token here, the reverse of the favorites call, so
      // the argument order differs from call to call.
      var resp  = handlingInstance.GetAllShares( handlingInstance.InstanceID, msg.InstanceAccessToken );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandleCreateShareRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<CreateShareRequest>( msgData );
      // NodePath, Emails and Access are forwarded unchanged, with the token in third position.
      var resp = handlingInstance.CreateShare( msg.NodePath, msg.Emails, msg.InstanceAccessToken, msg.Access );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandleChangeShareRequest( byte[] msgData )
      {
      var msg = BinarySerialization.Deserialize<ChangeShareRequest>( msgData );
      // Uses the instance id from the request, not the local one, and passes the token last.
      var resp = handlingInstance.ChangeShare( msg.InstanceID, msg.ShareID, msg.Permissions, msg.InstanceAccessToken );
      var binaryResponse   = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandleGetFavoritesRequest( byte[] msgData )
      {
      var msg   = BinarySerialization.Deserialize<BaseAuthenticatedRequest>( msgData );
      // Lists favorites of the local instance only; the add and remove handlers pass no instance
      // id at all.
      var resp  = handlingInstance.GetFavorites( msg.InstanceAccessToken, handlingInstance.InstanceID );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandleAddFavoriteRequest( byte[] msgData )
      {
      var msg   = BinarySerialization.Deserialize<AddRemoveFavoriteRequest>( msgData );
      // Add and remove share the AddRemoveFavoriteRequest type, and the node path alone identifies
      // the favorite.
      var resp  = handlingInstance.AddFavorite( msg.NodePath, msg.InstanceAccessToken );
      var binaryResponse = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }

    private byte[] HandleRemoveFavoriteRequest( byte[] msgData )
      {
      var msg   = BinarySerialization.Deserialize<AddRemoveFavoriteRequest>( msgData );
      // Mirrors the add handler with the same request type, so one client message shape serves
      // both commands.
      var resp  = handlingInstance.RemoveFavorite( msg.NodePath, msg.InstanceAccessToken );
      var binaryResponse   = BinarySerialization.Serialize( resp );
      return binaryResponse;
      }
      
    } // class
} // namespace
