/*
 * The TL client: calls the TL API of the remote instance at the other end of one TCPTL. Every
 * method packs its arguments into the request object that the peer's IncomingDataRequestHandler
 * or IncomingStreamRequestHandler reads for that command, sends it AES encrypted and returns the
 * answer that IncomingDataResponseHandler or IncomingStreamResponseHandler decoded. When no answer
 * comes (the peer failed, the request timed out or the connection is gone) the method returns an
 * answer of the expected type with the result Failed. SendTLSelectInstanceRequest is the
 * handshake of a new connection: it sends the session key RSA encrypted with the public key the
 * root server holds for the remote instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BaseServer.Core.SAL.Operations;
using BaseServer.Core.TL.Helper;
using BaseServer.TransportObjects;
using BaseServer.TransportObjects.Cameraroll;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Connections;
using BaseServer.TransportObjects.Operations.Shares;
using BaseServer.TransportObjects.Operations.Transfers;
using BaseServer.TransportObjects.TL.TransportObjects.Favorites;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.TL.TransportObjects.FoldersFiles;
using BaseServer.TransportObjects.TL.TransportObjects.Operations;
using BaseServer.TransportObjects.TL.TransportObjects.Photos;
using SharedClasses;
using SharedClasses.DependencyResolver;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using SharedClasses.ServerCommunication;

namespace BaseServer.Core.TL
{
    /// <summary>
    /// Turns each ITLAPI call into one request on the shared TCPTL and maps a missing answer to a
    /// failed result. Most calls go through Request&lt;T&gt;, which serializes a transport object,
    /// asks the connection to encrypt it, and waits up to RequestTimeout for the decoded answer.
    /// Stream calls use StreamRequest, whose answer object then collects the chunks that follow.
    /// UploadFile bypasses SendRequest: it reserves a message id, registers its own signal in
    /// WaitForResponseSignals, streams the file, and takes the answer out of
    /// ReceivedResponseObjects. The handshake is the one request that is RSA encrypted and has a
    /// caller-supplied timeout. All of these calls share the connection's message ids, signal table
    /// and answer table.
    /// </summary>
    internal class RemoteTLAPI : ITLAPI
    {
        /// <summary>
        /// Milliseconds (90 s) that each request waits for its answer. UploadFile also uses it for
        /// its own wait. The select-instance handshake uses its timeout argument instead.
        /// </summary>
        private const int RequestTimeout = 90000;

        /// <summary>
        /// The single connection every call goes through; its message ids, signal table and answer
        /// table are shared by all requests on it.
        /// </summary>
        private readonly TCPTL tcpTransportLayer;
        /// <summary>
        /// Sent to the peer inside TLSelectInstanceMessage during the handshake; no other method
        /// reads it.
        /// </summary>
        private readonly Guid localInstanceId;

        internal RemoteTLAPI(TCPTL tcpTransportLayer, Guid localInstanceId)
        {
            this.tcpTransportLayer = tcpTransportLayer;
            this.localInstanceId = localInstanceId;
        }

        #region ITLAPI

        public TLAPIResponse AddFavorite(string nodePath, RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceID)
        {
            // Adding and removing a favorite send the same request type and differ only in the
            // command.
            return Request<TLAPIResponse>(TLCommandType.AddFavorite, new AddRemoveFavoriteRequest(remoteInstanceAccessToken, targetInstanceID, nodePath));
        }

        public TLAPIResponse RemoveFavorite(string nodePath, RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceID)
        {
            return Request<TLAPIResponse>(TLCommandType.RemoveFavorite, new AddRemoveFavoriteRequest(remoteInstanceAccessToken, targetInstanceID, nodePath));
        }

        public TLAPIResponseFolderFileNode GetFavorites(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceID)
        {
            return Request<TLAPIResponseFolderFileNode>(TLCommandType.GetFavorites, new BaseAuthenticatedRequest(remoteInstanceAccessToken));
        }

        public TLAPIResponse SetPhotoIndexerSetting(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceId, DeviceSetting setting)
        {
            return Request<TLAPIResponse>(TLCommandType.PhotosSetIndexerSetting, new SetDeviceSettingRequest(remoteInstanceAccessToken, targetInstanceId, setting));
        }

        public TLAPIResponseDeviceSetting GetPhotoIndexerSetting(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetinstanceId)
        {
            return Request<TLAPIResponseDeviceSetting>(TLCommandType.PhotosGetIndexerSetting, new GetDeviceSettingRequest(remoteInstanceAccessToken, targetinstanceId));
        }

        public TLAPIResponseBool IndexingDone(RemoteInstanceAccessToken remoteInstanceAccessToken)
        {
            return Request<TLAPIResponseBool>(TLCommandType.PhotoIndexingDone, new BaseAuthenticatedRequest(remoteInstanceAccessToken));
        }

        public TLAPIResponse AddPhotoIndexerPath(RemoteInstanceAccessToken remoteInstanceAccessToken, string pathToIndex)
        {
            return Request<TLAPIResponse>(TLCommandType.PhotosAddFolderToIndex, new AddRemoveIndexerFolderRequest(remoteInstanceAccessToken, pathToIndex));
        }

        public TLAPIResponse RemovePhotoIndexerPath(RemoteInstanceAccessToken remoteInstanceAccessToken, string pathToRemove)
        {
            return Request<TLAPIResponse>(TLCommandType.PhotosRemoveFolderFromIndex, new AddRemoveIndexerFolderRequest(remoteInstanceAccessToken, pathToRemove));
        }

        public TLAPIResponseStringList GetPhotoIndexerPaths(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceID)
        {
            return Request<TLAPIResponseStringList>(TLCommandType.PhotosGetIndexFolders, new GetIndexerFoldersRequest(remoteInstanceAccessToken, targetInstanceID));
        }

        public TLAPIResponse ErasePhotoIndexerData(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceID)
        {
            return Request<TLAPIResponse>(TLCommandType.PhotosEraseDB, new ErasePhotoDBRequest(remoteInstanceAccessToken, targetInstanceID));
        }

        public TLAPIResponseFolderFileNode PhotosPrecedingFollowing(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath, int numBefore, int numAfter, bool isAlbumView)
        {
            return Request<TLAPIResponseFolderFileNode>(TLCommandType.PhotosPrecedingFollowing, new PhotosPrecedingRequest(remoteInstanceAccessToken, nodePath, numBefore, numAfter, isAlbumView));
        }

        /// <summary>
        /// The peer answers with the plain months dictionary (MonthsWithPhotosResponse); this
        /// sorts it into the answer that the local camera roll gives.
        /// </summary>
        public TLAPIResponseDoubleIndexDictionary MonthsWithPhotos(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceID)
        {
            // The true flag asks the connection to encrypt the request, unlike the handshake
            // below, which passes false.
            var response = tcpTransportLayer.SendRequest<MonthsWithPhotosResponse>(TLCommandType.PhotosMonthsWithPhotos, true,
                Serialize(new GetMonthsWithPhotosRequest(remoteInstanceAccessToken, targetInstanceID)), RequestTimeout);
            // Null means that no answer came within the timeout or that the connection could not
            // deliver one.
            if (response == null)
            {
                return NoAnswer<TLAPIResponseDoubleIndexDictionary>(TLCommandType.PhotosMonthsWithPhotos);
            }
            // an empty dictionary arrives as null, so null means no photos
            var sorted = new SortedDictionary<int, SortedDictionary<int, int>>();
            if (response.MonthsWithPhotos != null)
            {
                // Years are keys of the outer map and months of the inner one, so SortedDictionary
                // orders both; for example {2021:{7:4,2:1}, 2019:{5:3}} comes out as 2019 first
                // and, within 2021, month 2 before 7.
                foreach (var year in response.MonthsWithPhotos)
                {
                    // A year whose month map is null becomes an empty sorted map, because the
                    // SortedDictionary constructor does not accept null.
                    sorted[year.Key] = new SortedDictionary<int, int>(year.Value ?? new Dictionary<int, int>());
                }
            }
            // SUCCESS is reported whenever any answer arrived, including an empty one.
            return new TLAPIResponseDoubleIndexDictionary(TLAPIResult.SUCCESS, sorted);
        }

        public TLAPIResponseFolderFileNode PhotosByMonth(RemoteInstanceAccessToken remoteInstanceAccessToken, int year, int month, int startIndex, int count, Guid shareId)
        {
            return Request<TLAPIResponseFolderFileNode>(TLCommandType.PhotosByMonth, new PhotosByMonthRequest(remoteInstanceAccessToken, year, month, startIndex, count, shareId));
        }

        public TLAPIResponseFolderFileNode GetAlbums(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid instanceId, int index, int count, Guid shareId)
        {
            return Request<TLAPIResponseFolderFileNode>(TLCommandType.PhotosGetAlbums, new GetAlbumsRequest(remoteInstanceAccessToken, instanceId, index, count, shareId));
        }

        public TLAPIResponseLong GetNumAlbums(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid instanceId, Guid shareId)
        {
            return Request<TLAPIResponseLong>(TLCommandType.PhotosNumAlbums, new GetNumAlbumsRequest(remoteInstanceAccessToken, instanceId, shareId));
        }

        public TLAPIResponseFolderFileNode GetPhotosInAlbum(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid instanceId, int index, int count, Guid shareId, string albumTitle)
        {
            return Request<TLAPIResponseFolderFileNode>(TLCommandType.PhotosGetPhotosInAlbum, new GetPhotosInAlbumRequest(remoteInstanceAccessToken, instanceId, index, count, shareId, albumTitle));
        }

        public TLAPIResponseLong GetNumInAlbum(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid instanceId, Guid shareId, string albumTitle)
        {
            return Request<TLAPIResponseLong>(TLCommandType.PhotosNumPhotosInAlbum, new GetNumInAlbumRequest(remoteInstanceAccessToken, instanceId, shareId, albumTitle));
        }

        public TLAPIResponseFolderFileNode GetPhotoPath(RemoteInstanceAccessToken remoteInstanceAccessToken, string photoID)
        {
            return Request<TLAPIResponseFolderFileNode>(TLCommandType.PhotosGetPhotoPath, new GetPhotoPathRequest(remoteInstanceAccessToken, photoID));
        }

        public TLAPIResponseShares GetAllShares(RemoteInstanceAccessToken remoteInstanceAccessToken)
        {
            return Request<TLAPIResponseShares>(TLCommandType.BrowserGetAllShares, new BaseAuthenticatedRequest(remoteInstanceAccessToken));
        }

        public TLAPIResponse RemoveShare(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid shareId)
        {
            return Request<TLAPIResponse>(TLCommandType.BrowserRemoveShare, new ShareRelatedRequest(remoteInstanceAccessToken, shareId));
        }

        public TLAPIResponse ChangeShare(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceId, Guid targetShareId, StorageAccessPermissions access)
        {
            // The request constructor takes the share id before the instance id, the reverse of
            // this method's parameters.
            return Request<TLAPIResponse>(TLCommandType.BrowserChangeShare, new ChangeShareRequest(remoteInstanceAccessToken, targetShareId, targetInstanceId, access));
        }

        public TLAPIResponseFileOpState FileOperationState(RemoteInstanceAccessToken remoteInstanceAccessToken, string fileOperationId)
        {
            return Request<TLAPIResponseFileOpState>(TLCommandType.BrowserFileOperationState, new SALFileOperationStateRequest(remoteInstanceAccessToken, fileOperationId));
        }

        public TLAPIResponse FileOperationUserCommand(RemoteInstanceAccessToken remoteInstanceAccessToken, string fileOperationId, FileOpUserCommand command)
        {
            return Request<TLAPIResponse>(TLCommandType.BrowserFileOperationUserCommand, new SALFileOperationUserCommandRequest(remoteInstanceAccessToken, fileOperationId, command));
        }

        /// <summary>
        /// Selects the remote instance on a new connection and hands it this connection's AES key.
        /// Returns the peer's answer, or null when it did not answer within timeout ms.
        /// </summary>
        public TLSelectInstanceResponse SendTLSelectInstanceRequest(Guid remoteInstanceId, int timeout)
        {
            // The key is fetched from the root server on every handshake; a missing or empty key
            // aborts before anything is sent.
            byte[] publicKey = RootServerCommunicator.GetInstanceRSAPublicKey(remoteInstanceId);
            if (publicKey == null || publicKey.Length == 0)
            {
                Logging.LogError("TLSelectInstance: the root server has no public key for instance {0}.", remoteInstanceId);
                return null;
            }
            var cryptor = Resolver.Resolve<IRSACryptor>();
            if (cryptor == null)
            {
                Logging.LogError("TLSelectInstance: no RSA cryptor is registered.");
                return null;
            }
            // The peer's public key arrives as X.509 SubjectPublicKeyInfo bytes and is loaded for
            // encryption only.
            cryptor.InitForEncryptionFromX509SubjectPublicKeyInfo(publicKey);

            // The message carries this connection's own AES CFB key, so the peer can decrypt every
            // AES request sent after the handshake.
            var message = new TLSelectInstanceMessage(remoteInstanceId, tcpTransportLayer.AESCryptor.CFBKey(), localInstanceId);
            // The whole serialized message is RSA encrypted in one call.
            byte[] encrypted = cryptor.Encrypt(BinarySerialization.Serialize(message));
            // RSA encrypted for the peer's TLSelectInstanceRequestHandler, not AES encrypted
            return tcpTransportLayer.SendRequest<TLSelectInstanceResponse>(TLCommandType.TLSelectInstance, false, encrypted, timeout);
        }

        #endregion

        #region ITLAPI_StorageNode

        public TLDownloadToResponse ReadFile(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath, long position, long length, bool contentHash)
        {
            return StreamRequest(TLCommandType.BrowserReadFile, new ReadFileRequest(remoteInstanceAccessToken, nodePath, position, length, contentHash));
        }

        public TLAPIResponseFolderFileNode GetFolderChildren(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath)
        {
            return Request<TLAPIResponseFolderFileNode>(TLCommandType.BrowserGetChildren, new SingleNodeRelatedRequest(remoteInstanceAccessToken, nodePath));
        }

        public TLAPIResponse DeleteFilesFolders(RemoteInstanceAccessToken remoteInstanceAccessToken, IEnumerable<string> nodePaths, bool moveToRecycleBin)
        {
            // A null path list is sent as an empty array so the request can still be built and
            // serialized.
            string[] paths = nodePaths == null ? new string[0] : nodePaths.ToArray();
            return Request<TLAPIResponse>(TLCommandType.BrowserDelete, new DeleteFilesFoldersRequest(remoteInstanceAccessToken, paths, moveToRecycleBin));
        }

        public TLAPIResponseBool RenameNode(RemoteInstanceAccessToken remoteInstanceAccessToken, string srcPath, string newName)
        {
            return Request<TLAPIResponseBool>(TLCommandType.BrowserRenameFileFolder, new RenameFileFolderRequest(remoteInstanceAccessToken, srcPath, newName));
        }

        public TLAPIResponseAsyncFileOp MoveCopyFileFolderAsync(RemoteInstanceAccessToken remoteInstanceAccessToken, string jsonNodePaths, string destinationPath, bool isMoveOperation)
        {
            return Request<TLAPIResponseAsyncFileOp>(TLCommandType.BrowserMoveCopyAsync, new MoveCopyFileFolderRequest(remoteInstanceAccessToken, jsonNodePaths, destinationPath, isMoveOperation));
        }

        public TLAPIResponseBool CreateFolder(RemoteInstanceAccessToken remoteInstanceAccessToken, string path)
        {
            return Request<TLAPIResponseBool>(TLCommandType.BrowserCreateDirectory, new SingleNodeRelatedRequest(remoteInstanceAccessToken, path));
        }

        public TLDownloadToResponse DownloadTo(RemoteInstanceAccessToken remoteInstanceAccessToken, IEnumerable<string> names, bool flatZip, string parentPath)
        {
            // As with DeleteFilesFolders, null names become an empty list.
            List<string> paths = names == null ? new List<string>() : names.ToList();
            return StreamRequest(TLCommandType.BrowserDownloadTo, new DownloadRequest(remoteInstanceAccessToken, paths, flatZip, parentPath));
        }

        public TLAPIResponseFolderFileNode GetNode(RemoteInstanceAccessToken remoteInstanceAccessToken, string path)
        {
            return Request<TLAPIResponseFolderFileNode>(TLCommandType.BrowserNodeDetails, new SingleNodeRelatedRequest(remoteInstanceAccessToken, path));
        }

        public TLAPIResponseBool FolderFileExists(RemoteInstanceAccessToken remoteInstanceAccessToken, string path)
        {
            return Request<TLAPIResponseBool>(TLCommandType.BrowserNodeExists, new SingleNodeRelatedRequest(remoteInstanceAccessToken, path));
        }

        public TLDownloadToResponse GetSquareIconStreamWriter(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath, int squareWidth)
        {
            return StreamRequest(TLCommandType.BrowserSquareIconToStream, new IconRequest(remoteInstanceAccessToken, nodePath, squareWidth));
        }

        public TLDownloadToResponse ScaledImageStreamWriter(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath, int width, int height, bool keepAspectRatio)
        {
            return StreamRequest(TLCommandType.PhotosScaledImageToStream, new ScaledImageRequest(remoteInstanceAccessToken, nodePath, width, height, keepAspectRatio));
        }

        /// <summary>
        /// Streams inputStream to the file folderId/filename on the peer (BrowserUpload), waiting for
        /// the peer to confirm the chunks, and returns the peer's answer once it has stored the file.
        /// The input stream is closed afterwards.
        /// </summary>
        public TLAPIResponse UploadFile(RemoteInstanceAccessToken remoteInstanceAccessToken, string folderId, string filename, Stream inputStream, DateTime mtime, SALMoveCopyState fileOperationState)
        {
            if (inputStream == null)
            {
                // Nothing is sent on the connection when there is no input stream.
                return new TLAPIResponse(TLAPIResult.HTTPResultBadRequest, "There is no content to upload.");
            }
            var request = new UploadFileRequest(remoteInstanceAccessToken, folderId, filename, mtime, true);
            // The table where the response handler stores decoded answers under their message id;
            // UploadFile reads its answer from here itself.
            var answers = tcpTransportLayer.ReceivedResponseObjects;
            if (answers == null)
            {
                return NoAnswer<TLAPIResponse>(TLCommandType.BrowserUpload);
            }
            // Message ids are ushort and have only 65536 values, so a new id can match the id of
            // an older request whose answer still sits in the table.
            ushort requestId = tcpTransportLayer.NewMessageId();
            object response;
            // Clearing a stale entry first keeps an old answer from being returned as the answer
            // to this upload.
            if (answers.TryRemove(requestId, out response) && response is IDisposable)
            {
                // an answer nobody waited for any more
                ((IDisposable)response).Dispose();
            }
            // The signal is registered before anything is sent, so an answer that arrives quickly
            // still finds someone to wake.
            using (var responseSignal = new ManualResetEventSlim(false))
            {
                // TryAdd fails when another waiter already holds this id; the upload then gives up
                // without sending.
                if (!tcpTransportLayer.WaitForResponseSignals.TryAdd(requestId, responseSignal))
                {
                    return new TLAPIResponse(TLAPIResult.Failed, "Could not register the upload.");
                }
                try
                {
                    // Sends the stream header and the file's chunks under the reserved id; false
                    // means the data could not be sent, so no answer will come.
                    if (!tcpTransportLayer.SendStreamInfoAndData(TLCommandType.BrowserUpload, requestId, inputStream, true, request, true, true))
                    {
                        return NoAnswer<TLAPIResponse>(TLCommandType.BrowserUpload);
                    }
                    // The result of Wait is ignored. Whether the signal fired or the wait timed
                    // out, the table lookup below decides the outcome.
                    responseSignal.Wait(RequestTimeout);
                }
                finally
                {
                    ManualResetEventSlim removed;
                    // Unregistering in finally, on every path, keeps the response handler from
                    // finding a signal that the using block is about to dispose.
                    tcpTransportLayer.WaitForResponseSignals.TryRemove(requestId, out removed);
                }
            }
            // Only a TLAPIResponse is accepted. An answer of any other type is removed and
            // dropped, and a missing answer gives a Failed result.
            if (answers.TryRemove(requestId, out response) && response is TLAPIResponse)
            {
                return (TLAPIResponse)response;
            }
            return NoAnswer<TLAPIResponse>(TLCommandType.BrowserUpload);
        }

        /// <summary>
        /// The peer answers CreateShare with a TLAPIResponseCreateShares, which the response
        /// handler decodes through its base type TLAPIResponse.
        /// </summary>
        public TLAPIResponseCreateShares CreateShare(RemoteInstanceAccessToken remoteInstanceAccessToken, string path, string[] emails, StorageAccessPermissions access)
        {
            // Requested as the base type because that is how the answer is decoded.
            var response = Request<TLAPIResponse>(TLCommandType.BrowserCreateShare, new CreateShareRequest(remoteInstanceAccessToken, path, emails, access));
            var createSharesResponse = response as TLAPIResponseCreateShares;
            if (createSharesResponse != null)
            {
                return createSharesResponse;
            }
            // A plain TLAPIResponse, such as the Failed answer built by NoAnswer, is copied into a
            // TLAPIResponseCreateShares that keeps its result and message; response is never null
            // because Request never returns null.
            return new TLAPIResponseCreateShares { Result = response.Result, Message = response.Message };
        }

        #endregion

        #region private

        /// <summary>
        /// The new() constraint lets NoAnswer build a T of the expected type, so this method never
        /// returns null.
        /// </summary>
        private T Request<T>(TLCommandType command, BaseTransportObject request) where T : TLAPIResponse, new()
        {
            // True requests encryption, as in MonthsWithPhotos.
            T response = tcpTransportLayer.SendRequest<T>(command, true, Serialize(request), RequestTimeout);
            if (response == null)
            {
                return NoAnswer<T>(command);
            }
            return response;
        }

        /// <summary>
        /// Requests a stream. The answer arrives as the StreamInfo message; the chunks that follow
        /// are collected by the returned TLDownloadToResponse.
        /// </summary>
        private TLDownloadToResponse StreamRequest(TLCommandType command, BaseTransportObject request)
        {
            var response = tcpTransportLayer.SendRequest<TLDownloadToResponse>(command, true, Serialize(request), RequestTimeout);
            if (response == null)
            {
                Logging.LogError("TL client: no stream for {0} from <{1}>.", command, tcpTransportLayer.RemoteInstanceId);
                // Callers always get an object back; on failure it is an error response carrying
                // Failed instead of a stream.
                return new TLDownloadToErrorResponse(TLAPIResult.Failed);
            }
            return response;
        }

        private T NoAnswer<T>(TLCommandType command) where T : TLAPIResponse, new()
        {
            Logging.LogError("TL client: no answer to {0} from <{1}>.", command, tcpTransportLayer.RemoteInstanceId);
            // The message names the command, for example "The remote instance did not answer
            // BrowserGetChildren."
            return new T { Result = TLAPIResult.Failed, Message = "The remote instance did not answer " + command + "." };
        }

        private static byte[] Serialize(BaseTransportObject request)
        {
            // The same serializer also builds the plain text of the handshake message.
            return BinarySerialization.Serialize(request);
        }

        #endregion
    }
}
