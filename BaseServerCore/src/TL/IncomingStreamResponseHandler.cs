/*
 * Receives streamed download replies and writes their chunks through one ChunkedStreamWriter per
 * request. A StreamInfo message opens the stream: it builds a TLDownloadToResponse, registers the
 * response's writer under the message id and publishes the response in the transport layer's
 * ReceivedResponseObjects. Later messages with that id are passed, together with the writer, to
 * the transport layer's HandleReceivedStreamMsg. When it reports completion or failure, the output
 * stream is closed and the writer is forgotten.
 */
using BaseServer.Core.TL.Helper;
using BaseServer.TransportObjects.Operations.Streams;
using SharedClasses;
using System;
using System.Collections.Concurrent;

namespace BaseServer.Core.TL
{
    class IncomingStreamResponseHandler
    {
        #region private members
        /// <summary>
        /// Writers for streams still in progress, keyed by message id. An entry lives from its
        /// StreamInfo message until a complete or failure result.
        /// </summary>
        private readonly ConcurrentDictionary<int, ChunkedStreamWriter> ReceivedStreams = new ConcurrentDictionary<Int32, ChunkedStreamWriter>();
        private readonly TCPTL tcpTransportLayer;
        #endregion

        #region constructors
        internal IncomingStreamResponseHandler(TCPTL tcpTransportLayer)
        {
            this.tcpTransportLayer = tcpTransportLayer;
        }
        #endregion

        #region private methods

        /// <summary>
        /// When confirmChunks is true, the transport layer's ChunkWritten handler is attached to
        /// the writer, so each written chunk is signalled back to it.
        /// </summary>
        private void HandleDownloadToResponse(TLMessage msg, bool confirmChunks)
        {
            if (msg.Header.Result)
            {
                if (msg.Header.StreamType == TLStreamType.StreamInfo)
                {
                    var streamResponse = BinarySerialization.Deserialize<StreamResponseMsg>(msg.MsgData);

                    var downloadFileResponse = new TLDownloadToResponse(streamResponse.ComputeHash);

                    try
                    {
                        downloadFileResponse.Filename = streamResponse.Filename;
                        downloadFileResponse.Filesize = streamResponse.Filesize;

                        // If the id already has an open stream, the new response is disposed and
                        // nothing is published, so later chunks still go to the existing writer.
                        if (!ReceivedStreams.TryAdd(msg.Header.Id, downloadFileResponse.ChunkedStreamWriter))
                        {
                            downloadFileResponse.Dispose();
                            downloadFileResponse = null;
                        }
                        else
                        {
                            if (confirmChunks)
                            {
                                downloadFileResponse.ChunkedStreamWriter.ChunkWritten += tcpTransportLayer.ChunkedStreamWriterOutputStream_ChunkWritten;
                            }

                            // The published response shares its ChunkedStreamWriter with the
                            // ReceivedStreams entry, so data written by later chunk messages
                            // reaches this object.
                            tcpTransportLayer.ReceivedResponseObjects.TryAdd(msg.Header.Id, downloadFileResponse);
                        }
                    }
                    catch (Exception ex)
                    {
                        // On an exception, for example while setting Filename or Filesize, the
                        // partial response is disposed. An error response carrying
                        // InternalServerError is then published for the id in its place.
                        Logging.LogError("HandleDownloadResponse failed: " + ex);
                        downloadFileResponse.Dispose();
                        downloadFileResponse = null;
                        tcpTransportLayer.ReceivedResponseObjects.TryAdd(msg.Header.Id, new TLDownloadToErrorResponse(SharedClasses.Defines.TLAPIResult.InternalServerError));
                    }
                }
                else
                {
                    ChunkedStreamWriter chunkStreamWriter;

                    // Chunks for an id with no registered writer, such as one whose StreamInfo was
                    // rejected or whose stream already ended, are dropped without effect.
                    if (ReceivedStreams.TryGetValue(msg.Header.Id, out chunkStreamWriter))
                    {
                        var result = tcpTransportLayer.HandleReceivedStreamMsg(msg.Header, msg.MsgData, chunkStreamWriter);
                        if (result == TCPTL.StreamMsgHandlerResponse.StreamDataFailure)
                        {
                            Logging.LogError("Data failure for download of id {0}.", msg.Header.Id);
                            if (chunkStreamWriter.OutputStream != null)
                            {
                                chunkStreamWriter.OutputStream.Close();
                            }
                        }
                        else if (result == TCPTL.StreamMsgHandlerResponse.StreamComplete)
                        {
                            if (chunkStreamWriter.OutputStream != null)
                            {
                                chunkStreamWriter.OutputStream.Close();
                            }
                        }

                        // Complete and failure both end the stream, so the writer is removed from
                        // the table and the confirmation handler is detached. Detaching does
                        // nothing when the handler was never attached, that is, when confirmChunks
                        // was false.
                        if (result == TCPTL.StreamMsgHandlerResponse.StreamDataFailure || result == TCPTL.StreamMsgHandlerResponse.StreamComplete)
                        {
                            ChunkedStreamWriter removedWriter;
                            ReceivedStreams.TryRemove(msg.Header.Id, out removedWriter);
                            chunkStreamWriter.ChunkWritten -= tcpTransportLayer.ChunkedStreamWriterOutputStream_ChunkWritten;
                        }
                    }
                    else if (msg.Header.StreamType == TLStreamType.LastChunk)
                    {
                        // a last chunk for a stream that is no longer tracked is ignored
                    }
                }
            }
            else
            {
                // A failed reply stores null under the id, the same way non-stream responses do.
                tcpTransportLayer.ReceivedResponseObjects.TryAdd(msg.Header.Id, null);
            }
        }

        #endregion

        #region internal methods
        /// <summary>
        /// BrowserReadFile and BrowserDownloadTo confirm each written chunk, while the two
        /// image-to-stream commands do not. Any other command returns false and leaves the message
        /// untouched.
        /// </summary>
        internal bool HandleStreamResponse(TLMessage msg)
        {
            switch (msg.Header.Command)
            {
                case TLCommandType.BrowserReadFile:
                case TLCommandType.BrowserDownloadTo:
                    HandleDownloadToResponse(msg, true);
                    return true;
                case TLCommandType.BrowserSquareIconToStream:
                case TLCommandType.PhotosScaledImageToStream:
                    HandleDownloadToResponse(msg, false);
                    return true;
            }
            return false;
        }
        #endregion
    }
}
