/*
 * Routes transport-layer stream commands to handlers that either send node content back or take in
 * uploaded files. Reads, downloads, scaled images and square icons are resolved through the
 * handling instance and streamed out via the TCP transport layer. An upload starts with a
 * StreamInfo message that validates the token and target and opens a temporary file. Chunk
 * messages with the same header Id then append to that file and extend a running Adler-32
 * checksum. The last chunk compares checksums and moves the file into place. Open uploads live in
 * a dictionary keyed by header Id across calls, and a cancel closes and deletes the pending
 * temporary file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseServer.Core.Common;
using BaseServer.Core.SAL;
using BaseServer.TransportObjects;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Streams;
using BaseServer.TransportObjects.TL.TransportObjects.Operations;
using SharedClasses;
using SharedClasses.Authentication;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.Core.TL
{
    /// <summary>
    /// Keeps upload state between calls, so every message of one upload must reach the same
    /// instance; disposing it disposes each pending upload state.
    /// </summary>
    internal class IncomingStreamRequestHandler : IDisposable
    {
        private Instance handlingInstance;
        private TCPTL tcpTransportLayer;
        private bool disposed;

        /// <summary>
        /// Uploads in progress, keyed by header Id. An entry is added only after the StreamInfo
        /// message passes validation, and it is removed on the last chunk, on a write error or on a
        /// cancel.
        /// </summary>
        private Dictionary<ushort, IncomingUploadRequestState> incomingUploadRequests = new Dictionary<ushort, IncomingUploadRequestState>();

        internal IncomingStreamRequestHandler(Instance handlingInstance, TCPTL tcpTransportLayer)
        {
            this.handlingInstance = handlingInstance;
            this.tcpTransportLayer = tcpTransportLayer;
        }

        /// <summary>
        /// Returns true for each command this class handles and false for any other, in which case
        /// nothing is sent. Paired commands such as BrowserDownloadTo and BrowserDownload share one
        /// handler.
        /// </summary>
        internal bool HandleRequest(TLCommandHeader header, byte[] requestData)
        {
            switch (header.Command)
            {
                case TLCommandType.BrowserUpload:
                    HandleUploadRequest(header, requestData);
                    return true;

                case TLCommandType.PhotosScaledImageToStream:
                case TLCommandType.PhotosScaledImage:
                    HandleScaledImageStreamWriterRequest(header, requestData);
                    return true;

                case TLCommandType.BrowserDownloadTo:
                case TLCommandType.BrowserDownload:
                    HandleDownloadRequest(header, requestData);
                    return true;

                case TLCommandType.BrowserReadFile:
                    HandleReadFileRequest(header, requestData);
                    return true;

                case TLCommandType.BrowserSquareIconToStream:
                case TLCommandType.BrowserSquareIcon:
                    HandleGetSquareIconStreamWriterRequest(header, requestData);
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// A null node from the lookup gets a plain negative message, while a null image stream
        /// gets a logged error and a null response. Otherwise the stream goes out behind a
        /// StreamResponseMsg with -1 as its size.
        /// </summary>
        private void HandleScaledImageStreamWriterRequest(TLCommandHeader header, byte[] msgData)
        {
            ScaledImageRequest request = BinarySerialization.Deserialize<ScaledImageRequest>(msgData);

            StorageNode node = handlingInstance.GetStorageAccessProvider(request.NodePath, request.InstanceAccessToken);
            if (node != null)
            {
                Stream stream = node.ScaledImage(request.Width, request.Height, request.KeepAspectRatio, true);

                if (stream != null)
                {
                    StreamResponseMsg responseMsg = new StreamResponseMsg(node.Title, -1, false);
                    tcpTransportLayer.SendStreamInfoAndData(header.Command, header.Id, stream, false, responseMsg, false, false);
                }
                else
                {
                    Logging.LogError("Stream for GetSquareIcon is null");
                    tcpTransportLayer.SendResponse<BaseTransportObject>(header, null);
                }
            }
            else
            {
                tcpTransportLayer.SendMessage(header.Command, header.Id, false, false);
            }
        }

        /// <summary>
        /// Same flow as the scaled-image handler, but a single Width is passed to SquareIcon
        /// instead of width, height and aspect flag.
        /// </summary>
        private void HandleGetSquareIconStreamWriterRequest(TLCommandHeader header, byte[] msgData)
        {
            IconRequest request = BinarySerialization.Deserialize<IconRequest>(msgData);

            StorageNode node = handlingInstance.GetStorageAccessProvider(request.NodePath, request.InstanceAccessToken);
            if (node != null)
            {
                Stream stream = node.SquareIcon(request.Width, true);

                if (stream != null)
                {
                    StreamResponseMsg responseMsg = new StreamResponseMsg(node.Title, -1, false);
                    tcpTransportLayer.SendStreamInfoAndData(header.Command, header.Id, stream, false, responseMsg, false, false);
                }
                else
                {
                    Logging.LogError("Stream for SquareIcon is null");
                    tcpTransportLayer.SendResponse<BaseTransportObject>(header, null);
                }
            }
            else
            {
                tcpTransportLayer.SendMessage(header.Command, header.Id, false, false);
            }
        }

        /// <summary>
        /// The handling instance builds the content from every requested path, with FlatZip passed
        /// through. The using block disposes it once SendStreamInfoAndData returns, so the send has
        /// to have consumed GetContent() by then.
        /// </summary>
        private void HandleDownloadRequest(TLCommandHeader header, byte[] msgData)
        {
            DownloadRequest request = BinarySerialization.Deserialize<DownloadRequest>(msgData);

            using (var content = handlingInstance.Download(request.InstanceAccessToken, request.Paths.ToArray(), request.FlatZip))
            {
                StreamResponseMsg responseMsg = new StreamResponseMsg(content.Filename, content.Filesize, true);

                tcpTransportLayer.SendStreamInfoAndData(header.Command, header.Id, content.GetContent(), true, responseMsg, false, true);
            }
        }

        /// <summary>
        /// Sends a StreamInfo message with the title and byte count first, then streams the file
        /// through a StreamState that waits for chunk confirmations. File data is sent only if that
        /// first message went out.
        /// </summary>
        private void HandleReadFileRequest(TLCommandHeader header, byte[] msgData)
        {
            ReadFileRequest rfr = BinarySerialization.Deserialize<ReadFileRequest>(msgData);

            try
            {
                StorageNode node = handlingInstance.GetStorageAccessProvider(rfr.NodePath, rfr.InstanceAccessToken);
                if (node != null)
                {
                    TLCommandHeader resultHeader = new TLCommandHeader(header.Command, false, header.Id);
                    resultHeader.StreamType = TLStreamType.StreamInfo;
                    bool sendSuccessfull;

                    long length = rfr.Length;
                    // A requested length of -1 means "to the end of the file". For example, with
                    // FileSize 1000 and Position 200 the announced length is 800. StreamState
                    // still receives the original rfr.Length.
                    if (rfr.Length == -1) length = node.FileSize - rfr.Position;

                    StreamResponseMsg responseObj = new StreamResponseMsg(node.Title, length, false);
                    if (responseObj != null)
                    {
                        byte[] responseData = BinarySerialization.Serialize(responseObj);
                        sendSuccessfull = tcpTransportLayer.SendMessage(resultHeader, responseData, true);
                    }
                    else
                    {
                        sendSuccessfull = tcpTransportLayer.SendMessage(header);
                    }

                    if (sendSuccessfull)
                    {
                        using (Stream sourceStream = node.ReadFile())
                        {
                            // The content hash, start position and length from the request are
                            // handed to StreamState, which reads from sourceStream. Both are
                            // disposed when these using blocks end.
                            using (StreamState state = new StreamState(header, tcpTransportLayer, sourceStream, false, rfr.ContentHash, rfr.Position, rfr.Length))
                            {
                                state.WaitForChunkConfirmation = true;

                                // SentStreams belongs to the transport layer and is used
                                // elsewhere, so every access here takes its lock. Registering
                                // under header.Id lets chunk confirmations and cancels find this
                                // state while Send runs.
                                lock (tcpTransportLayer.SentStreams)
                                {
                                    tcpTransportLayer.SentStreams[header.Id] = state;
                                }

                                state.Send(null);

                                // no chunk is confirmed --> state will not be removed by the chunk confirmations, so do it manually
                                lock (tcpTransportLayer.SentStreams)
                                {
                                    tcpTransportLayer.SentStreams.Remove(header.Id);
                                }
                            }
                        }
                    }
                    else
                    {
                        Logging.LogError("Could not send StreamInfo Message. Stream data will not be send!");
                    }
                }
                else
                {
                    tcpTransportLayer.SendMessage(header.Command, header.Id, false, false);
                }
            }
            catch (UnauthorizedAccessException)
            {
                tcpTransportLayer.SendMessage(header.Command, header.Id, false, false);
            }
        }

        /// <summary>
        /// On cancel() stream is aborted
        /// </summary>
        internal void HandleCancelStreamRequest(TLCommandHeader header, byte[] msgData, Dictionary<UInt16, StreamState> SentStreams)
        {
            // A null header is ignored. One Id can match both an upload and a sent stream, and
            // both are handled. The SentStreams entry is not removed here, only its stream is
            // closed.
            if (header != null)
            {
                IncomingUploadRequestState uploadRequest;
                if (incomingUploadRequests.TryGetValue(header.Id, out uploadRequest))
                {
                    // this is a running upload

                    string tempFileName = uploadRequest.TempFileStream.Name;
                    // The name is captured before Close so the temporary file can still be deleted
                    // afterwards. This path does not call Dispose on the upload state.
                    uploadRequest.TempFileStream.Close();
                    incomingUploadRequests.Remove(header.Id);
                    File.Delete(tempFileName);
                }

                StreamState downloadRequest;
                if (SentStreams.TryGetValue(header.Id, out downloadRequest))
                {
                    if (downloadRequest != null)
                    {
                        downloadRequest.CloseStream();
                    }
                }
            }
        }

        /// <summary>
        /// Messages with a false Result are ignored. A StreamInfo message opens an upload, and any
        /// other stream type is treated as a chunk for an upload opened earlier under the same
        /// header Id.
        /// </summary>
        private void HandleUploadRequest(TLCommandHeader header, byte[] msgData)
        {
            if (header.Result)
            {
                if (header.StreamType == TLStreamType.StreamInfo)
                {
                    UploadFileRequest request = BinarySerialization.Deserialize<UploadFileRequest>(msgData);

                    // A third-party instance access token is rewrapped with the node path and the
                    // sending instance ID before verification. Only the possibly rewrapped token
                    // is verified; the node lookup below still uses the token from the request.
                    RemoteInstanceAccessToken authToken = request.InstanceAccessToken;

                    // Instanz 1 -------- UploadFile -------> Instanz 3 
                    if (authToken != null && authToken.Type == TokenType.ThirdPartyInstanceAccessToken)
                    {
                        // change connection between instance 3 and instance 0 to an indirect connection
                        // by this conversion indirect methods can be executed
                        authToken = new ThirdPartyInstanceAccessToken(authToken, request.NodePath, authToken.SendingInstanceID);
                    }

                    // Start: Token Validation on Instance2
                    VerifiedAuthenticationToken verifiedInstanceAccessToken = handlingInstance.VerifyAuthenticationToken(authToken);
                    // No upload state is stored on failure, so later chunks with this Id are
                    // answered with TLCloseStream.
                    if (verifiedInstanceAccessToken == null)
                    {
                        TLAPIResponse responseMsg = new TLAPIResponse(TLAPIResult.PermissionDenied, "Failed to verify request token");
                        tcpTransportLayer.SendResponse<TLAPIResponse>(header, responseMsg);
                        Logging.LogError("Somebody tried to upload a file without a valid Token.");
                        return;
                    }
                    // END: Token Validation

                    StorageNode node = handlingInstance.GetStorageAccessProvider(request.NodePath, request.InstanceAccessToken);
                    IPhysicalFileNode pFileNode = node as IPhysicalFileNode;
                    // Path.GetFileName strips any directory part, so a name like "a/b.txt" yields
                    // "b.txt" and is refused. "." and ".." are rejected explicitly. The node must
                    // resolve to an IPhysicalFileNode, and a null node fails that cast.
                    if (pFileNode == null || Path.GetFileName(request.FileName) != request.FileName || request.FileName == "." || request.FileName == "..")
                    {
                        TLAPIResponse responseMsg = new TLAPIResponse(TLAPIResult.Failed, "Invalid upload target");
                        tcpTransportLayer.SendResponse<TLAPIResponse>(header, responseMsg);
                        return;
                    }

                    // The temporary file sits next to the target, named after it plus "." and 32
                    // hex digits from a new Guid, so parallel uploads of the same name get
                    // distinct files.
                    string tempTargetFilePath = pFileNode.RealPath + "/" + request.FileName + "." + Guid.NewGuid().ToString("N");
                    try
                    {
                        // FileMode.Create creates or truncates the file. The stream is then owned
                        // by the upload state, and a successful StreamInfo sends no response here.
                        FileStream fs = new FileStream(tempTargetFilePath, FileMode.Create);
                        // if no Exception is thrown we can be sure that the path is writeable
                        IncomingUploadRequestState state = new IncomingUploadRequestState(pFileNode.RealPath + "/" + request.FileName, fs);
                        incomingUploadRequests[header.Id] = state;
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        TLAPIResponse responseMsg = new TLAPIResponse(TLAPIResult.InsufficientRights, e.Message);
                        tcpTransportLayer.SendResponse<TLAPIResponse>(header, responseMsg);
                    }
                }
                else
                {
                    try
                    {
                        // Each chunk message is confirmed first, even when its Id has no open
                        // upload. A confirmation failure is only logged.
                        tcpTransportLayer.ConfirmChunk(header.Id);
                    }
                    catch (Exception e)
                    {
                        Logging.LogError("HandleUploadRequest: ConfirmChunk failed: " + e.StackTrace);
                    }

                    if (incomingUploadRequests.ContainsKey(header.Id))
                    {
                        IncomingUploadRequestState state = incomingUploadRequests[header.Id];
                        // Chunk stream types other than FollowingChunks and LastChunk are ignored
                        // without a reply.
                        if (header.StreamType == TLStreamType.FollowingChunks)
                        {
                            StreamContentChunk chunk = BinarySerialization.Deserialize<StreamContentChunk>(msgData);
                            try
                            {
                                state.TempFileStream.Write(chunk.Content, 0, chunk.Content.Length);
                                // The checksum is seeded with the previous value, so after the
                                // last data chunk it covers every chunk's bytes in arrival order.
                                state.Adler32Checksum = Checksum.Adler32(chunk.Content, state.Adler32Checksum, 0, chunk.Content.Length);
                            }
                            catch (Exception ex)
                            {
                                // A failed write aborts the upload. The peer is told to close the
                                // stream, and the temporary file and state are dropped.
                                Logging.LogError("Error writing received chunk into the target stream: " + ex);
                                string tempFileName = state.TempFileStream.Name;
                                state.TempFileStream.Close();
                                incomingUploadRequests.Remove(header.Id);
                                tcpTransportLayer.SendMessage(TLCommandType.TLCloseStream, header.Id, false, false);
                                File.Delete(tempFileName);
                                state.Dispose();
                            }
                        }
                        else if (header.StreamType == TLStreamType.LastChunk)
                        {
                            // Nothing from the last-chunk message is written to the file; it only
                            // supplies the sender's checksum.
                            StreamLastChunkMsg lcm = BinarySerialization.Deserialize<StreamLastChunkMsg>(msgData);

                            string fileToBeMoved = state.TempFileStream.Name;
                            state.TempFileStream.Close();
                            incomingUploadRequests.Remove(header.Id);

                            TLAPIResponse responseMsg;
                            // Verification happens only when the sender supplied a checksum; a
                            // null value accepts the file as received.
                            if (lcm.Adler32Checksum.HasValue && lcm.Adler32Checksum.Value != state.Adler32Checksum)
                            {
                                responseMsg = new TLAPIResponse(TLAPIResult.Failed, "Data corruption");
                                tcpTransportLayer.SendResponse<TLAPIResponse>(header, responseMsg);
                                Logging.LogError("Upload failed: Checksums do not match");
                                File.Delete(fileToBeMoved);
                            }
                            else
                            {
                                try
                                {
                                    // The existing target is deleted first because File.Move
                                    // refuses to overwrite an existing file on .NET Framework.
                                    if (File.Exists(state.RealTargetPath))
                                    {
                                        File.Delete(state.RealTargetPath);
                                    }

                                    File.Move(fileToBeMoved, state.RealTargetPath);
                                    responseMsg = new TLAPIResponse(TLAPIResult.OK);
                                }
                                catch (Exception ex)
                                {
                                    Logging.LogError("Upload successful, unable to move temporary upload file: " + ex);
                                    // A failed delete or move is reported with
                                    // CustomExceptionOccured, and the temporary file stays on
                                    // disk.
                                    responseMsg = new TLAPIResponse(TLAPIResult.CustomExceptionOccured, "Upload successful, unable to delete temporary upload file.");
                                }

                                tcpTransportLayer.SendResponse<TLAPIResponse>(header, responseMsg);
                            }

                            // Reached after both the checksum-failure and the move branch.
                            state.Dispose();
                        }
                    }
                    else
                    {
                        // A chunk for an Id with no open upload tells the sender to close the
                        // stream.
                        tcpTransportLayer.SendMessage(TLCommandType.TLCloseStream, header.Id, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing. Managed upload states are disposed
        /// only when disposing is true, while the transport layer and instance references are
        /// always dropped.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;

                if (disposing)
                {
                    // Dispose managed objects
                    if (incomingUploadRequests != null)
                    {
                        foreach (IncomingUploadRequestState state in incomingUploadRequests.Values)
                        {
                            if (state != null)
                            {
                                state.Dispose();
                            }
                        }

                        incomingUploadRequests.Clear();
                    }

                    incomingUploadRequests = null;
                }

                tcpTransportLayer = null;
                handlingInstance = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
    }
}
