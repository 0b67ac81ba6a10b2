/*
 * Turns reply messages from the peer into typed response objects and stores them in the transport
 * layer's shared ReceivedResponseObjects table, keyed by message id. For a successful reply,
 * HandleResponse calls DeserializeResponse, which picks the concrete response type from the
 * command. For a failed reply, HandleResponse stores null under the id instead. Its bool result
 * tells the caller whether the message was stored.
 */
using System;
using System.Collections.Concurrent;

namespace BaseServer.Core.TL
{
    /// <summary>
    /// Holds only a reference to the transport layer, because all per-request state lives in that
    /// layer's ReceivedResponseObjects table.
    /// </summary>
    internal class IncomingDataResponseHandler
    {
        #region private members
        private TCPTL tcpTransportLayer;
        #endregion

        #region constructors
        internal IncomingDataResponseHandler(TCPTL tcpTransportLayer)
        {
            this.tcpTransportLayer = tcpTransportLayer;
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Commands that share a reply shape are grouped onto one case, so BrowserNodeExists,
        /// BrowserCreateDirectory, PhotoIndexingDone and BrowserRenameFileFolder all yield a
        /// TLAPIResponseBool. Any command not listed, including BrowserReadFile and the other
        /// stream commands, falls to default and yields null rather than throwing.
        /// </summary>
        internal static TransportObjects.BaseTransportObject DeserializeResponse(TLMessage msg)
        {
            switch (msg.Header.Command)
            {
                case TLCommandType.PhotosGetIndexerSetting:
                    return BinarySerialization.Deserialize<TransportObjects.Operations.TLAPIResponseDeviceSetting>(msg.MsgData);
                case TLCommandType.PhotosGetIndexFolders:
                    return BinarySerialization.Deserialize<TransportObjects.Operations.TLAPIResponseStringList>(msg.MsgData);
                // These nine commands all reply with a folder/file node payload, so a new command
                // of that shape only needs another case label here.
                case TLCommandType.GetInboxNode:
                case TLCommandType.BrowserNodeDetails:
                case TLCommandType.BrowserGetChildren:
                case TLCommandType.PhotosByMonth:
                case TLCommandType.PhotosPrecedingFollowing:
                case TLCommandType.PhotosGetAlbums:
                case TLCommandType.PhotosGetPhotosInAlbum:
                case TLCommandType.PhotosGetPhotoPath:
                case TLCommandType.GetFavorites:
                    return BinarySerialization.Deserialize<TransportObjects.Operations.TLAPIResponseFolderFileNode>(msg.MsgData);
                case TLCommandType.PhotosMonthsWithPhotos:
                    return BinarySerialization.Deserialize<TransportObjects.TL.TransportObjects.Photos.MonthsWithPhotosResponse>(msg.MsgData);
                case TLCommandType.BrowserNodeExists:
                case TLCommandType.BrowserCreateDirectory:
                case TLCommandType.PhotoIndexingDone:
                case TLCommandType.BrowserRenameFileFolder:
                    return BinarySerialization.Deserialize<TransportObjects.Operations.TLAPIResponseBool>(msg.MsgData);
                case TLCommandType.PhotosNumAlbums:
                case TLCommandType.PhotosNumPhotosInAlbum:
                    return BinarySerialization.Deserialize<TransportObjects.Operations.TLAPIResponseLong>(msg.MsgData);
                case TLCommandType.ProgramVersion:
                    return BinarySerialization.Deserialize<TransportObjects.System.ApplicationVersion>(msg.MsgData);
                case TLCommandType.BrowserDelete:
                case TLCommandType.BrowserCreateShare:
                case TLCommandType.BrowserChangeShare:
                case TLCommandType.BrowserUpload:
                case TLCommandType.BrowserRemoveShare:
                case TLCommandType.BrowserFileOperationUserCommand:
                case TLCommandType.PhotosAddFolderToIndex:
                case TLCommandType.PhotosRemoveFolderFromIndex:
                case TLCommandType.PhotosSetIndexerSetting:
                case TLCommandType.PhotosEraseDB:
                case TLCommandType.BrowserUpdateUnassignedShare:
                case TLCommandType.BrowserPushFilesToS3:
                case TLCommandType.AddFavorite:
                case TLCommandType.RemoveFavorite:
                case TLCommandType.SendingToInbox:
                    // Commands whose reply carries only a generic result share the plain
                    // TLAPIResponse type.
                    return BinarySerialization.Deserialize<TransportObjects.Operations.TLAPIResponse>(msg.MsgData);
                case TLCommandType.TLSelectInstance:
                    return BinarySerialization.Deserialize<TransportObjects.Operations.Connections.TLSelectInstanceResponse>(msg.MsgData);
                case TLCommandType.BrowserFileOperationState:
                    return BinarySerialization.Deserialize<TransportObjects.Operations.Transfers.TLAPIResponseFileOpState>(msg.MsgData);
                case TLCommandType.BrowserGetAllShares:
                    return BinarySerialization.Deserialize<TransportObjects.Operations.Shares.TLAPIResponseShares>(msg.MsgData);
                case TLCommandType.BrowserMoveCopyAsync:
                    return BinarySerialization.Deserialize<TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp>(msg.MsgData);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns true after storing a typed response, and always returns true for a failed
        /// command. Returns false when a typed response cannot be added because its id is already
        /// in the table, or when a successful reply's command is not mapped.
        /// </summary>
        internal bool HandleResponse(TLMessage msg)
        {
            if (msg.Header.Result)
            {
                var response = DeserializeResponse(msg);
                if (response != null)
                {
                    // A second reply with the same id does not overwrite the first. TryAdd fails,
                    // the new object is discarded and the error is logged.
                    if (!tcpTransportLayer.ReceivedResponseObjects.TryAdd((Int32)msg.Header.Id, response))
                    {
                        SharedClasses.Logging.LogError("Could not add received object.");
                        return false;
                    }
                    return true;
                }
            }
            else
            {
                SharedClasses.Logging.LogError("IncomingDataResponseHandler: {0} command failed, peer returned false.", msg.Header.Command);

                // A null entry records the failure under the id, which differs from the key being
                // absent. The TryAdd outcome is ignored, so an existing entry for the id is kept
                // and true is still returned.
                tcpTransportLayer.ReceivedResponseObjects.TryAdd((Int32) msg.Header.Id, null);
                return true;
            }

            // Reached only when the peer reported success but DeserializeResponse returned null
            // for an unmapped command, so nothing is stored.
            return false;
        }
        #endregion
    }
}
