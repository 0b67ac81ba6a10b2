/*
 * Runs one encrypted message channel to a remote instance over a socket. Received bytes accumulate
 * in messageStream and are cut into TLMessage frames. Stream info, browser uploads and chunk
 * confirmations are handled inline; all other frames are queued for a thread-pool worker that
 * processes them in order, one at a time. HandleTLMsg decrypts each frame, routes it to the
 * request, response or stream handlers, and wakes the SendRequest caller waiting on that message
 * ID. Outgoing frames are an 8-byte header plus an optional AES-encrypted payload. SendStream
 * keeps a StreamState in SentStreams while sending, and HandleReceivedStreamMsg feeds incoming
 * chunks into a ChunkedStreamWriter.
 */
using BaseServer.Core.TL.Helper;
using BaseServer.Core.TL.Tcp;
using BaseServer.TransportObjects;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Streams;
using SharedClasses.Router;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Threading;
using SC = SharedClasses;

namespace BaseServer.Core.TL
{
    internal class TCPTL : IAbstractSocketObserver, IDisposable
    {
        IncomingDataRequestHandler dataRequestHandler;
        IncomingStreamRequestHandler streamRequestHandler;
        IncomingDataResponseHandler dataResponseHandler;
        IncomingStreamResponseHandler streamResponseHandler;

        Instance localInstance;
        volatile bool disposed;

        /// <summary>
        /// Message ID counter, advanced atomically by NewMessageId.
        /// </summary>
        int RequestId;
        /// <summary>
        /// Response objects keyed by request ID. SendRequest removes an entry after its wait ends.
        /// </summary>
        internal ConcurrentDictionary<int, object> ReceivedResponseObjects = new ConcurrentDictionary<int, object>();
        /// <summary>
        /// One event per outstanding request. HandleTLMsg removes the event and sets it when a
        /// matching response is processed.
        /// </summary>
        internal ConcurrentDictionary<int, System.Threading.ManualResetEventSlim> WaitForResponseSignals = new ConcurrentDictionary<int, System.Threading.ManualResetEventSlim>();

        private object messageStreamLocker = new object();
        /// <summary>
        /// Received bytes not yet parsed into messages. New data is always appended at the end.
        /// </summary>
        private MemoryStream messageStream = new MemoryStream();

        /// <summary>
        /// Lets only one worker drain msgQueue at a time, so queued messages are handled in arrival
        /// order.
        /// </summary>
        private object tlMsgQueueWorkerLock = new object();
        private ConcurrentQueue<TLMessage> msgQueue = new ConcurrentQueue<TLMessage>();

        /// <summary>
        /// Filled only while SendStream runs, so peer confirmations and close requests can find the
        /// outgoing stream by its header ID.
        /// </summary>
        internal readonly Dictionary<ushort, StreamState> SentStreams = new Dictionary<ushort, StreamState>();  // key == headerID
        
        /// <summary>
        /// The same AES key is used to encrypt outgoing payloads and to decrypt incoming ones.
        /// </summary>
        internal TCPTL(Instance localInstance, Guid remoteInstanceId, byte[] aesKey)
        {
            this.localInstance = localInstance;
            AESCryptor = new AesCryptor(aesKey);

            dataRequestHandler = new IncomingDataRequestHandler(localInstance, remoteInstanceId);
            streamRequestHandler = new IncomingStreamRequestHandler(localInstance, this);
            this.RemoteTLAPI = new RemoteTLAPI(this, localInstance.InstanceID);

            dataResponseHandler = new IncomingDataResponseHandler(this);
            streamResponseHandler = new IncomingStreamResponseHandler(this);
        }

        internal AesCryptor AESCryptor { get; private set; }

        

        // We store the API in here so that it is not initialized every time 
        internal ITLAPI RemoteTLAPI {get; private set; }

        /// <summary>
        /// Reports the lost connection to the connections manager together with the remote instance
        /// ID and this channel.
        /// </summary>
        public void OnDisconnect(string reason)
        {
            SC.Logging.LogInfo("TCPTL disconnected: {0}.",reason);
            // If the TCP stream is disconnected, deactivate
            if(localInstance.NetworkConnectionsManager != null && dataRequestHandler != null)
            {
                localInstance.NetworkConnectionsManager.OnTCPTLDisconnected(dataRequestHandler.RemoteInstanceId, this);
            }
        }

        /// <summary>
        /// Sends a request under a fresh ID and blocks for up to timeOut milliseconds (90 seconds
        /// by default) for the matching response. A send failure, a timeout, disposal during the
        /// wait, a null response and a NullReferenceException all return default(RESPONSETYPE).
        /// </summary>
        internal RESPONSETYPE
            SendRequest<RESPONSETYPE>(TLCommandType cmd,
                    bool aesEnc, byte[] data = null, 
                    int timeOut = 90000)
        {
            try
            {
                int requestId = NewMessageId();
                object lostRequest;
                // Just in case a response was registered by the dictionary but no one was listening any more...
                // for example, after a disconnect...
                if(ReceivedResponseObjects.TryRemove(requestId, out lostRequest))
                {
                    if(lostRequest is System.IDisposable)
                    {
                        (lostRequest as System.IDisposable).Dispose();
                    }
                }
                // The event is disposed when the using block ends. HandleTLMsg ignores
                // ObjectDisposedException in case a late response tries to set it.
                using (var waitForResponseSignal = new ManualResetEventSlim(false))
                {
                    bool signalAddResult = WaitForResponseSignals.TryAdd(requestId, waitForResponseSignal);
                    if (!signalAddResult)
                    {
                        SC.Logging.LogError("Could not add semaphore to dictionary.");
                        return default(RESPONSETYPE);
                    }
                    bool succ = this.SendMessage(cmd, (ushort)requestId, true, true, data, aesEnc);
                    if (!succ)
                    {
                        SC.Logging.LogError("Could not send request.");
                        ManualResetEventSlim unsentSignal;
                        WaitForResponseSignals.TryRemove(requestId, out unsentSignal);
                        return default(RESPONSETYPE);
                    }
                    // The wait result is not checked; a missing entry in ReceivedResponseObjects
                    // below is what identifies a timeout.
                    waitForResponseSignal.Wait(timeOut);
                    if(this.disposed)
                    {
                        // Disposed while waiting, just return null...
                        return default(RESPONSETYPE);
                    }
                }
                Object o_response;
                ManualResetEventSlim _slimEvent;
                // Removes the event in case no response arrived to remove it.
                WaitForResponseSignals.TryRemove(requestId, out _slimEvent);

                if (ReceivedResponseObjects.TryRemove(requestId, out o_response))
                {
                    if (o_response != null)
                    {
                        return (RESPONSETYPE)o_response;
                    }
                    else
                    {
                        return default(RESPONSETYPE);
                    }
                }
                SC.Logging.LogError("TL Client: {0} request to <{1}> timed out.", cmd, this.RemoteInstanceId);
                return default(RESPONSETYPE);
            }
            catch (NullReferenceException)
            {
                // This could happen if the network stream connection was disposed and then we try to write the header to the stream...
                return default(RESPONSETYPE);
            }
        }

        public Guid RemoteInstanceId
        {
            get
            {
                return dataRequestHandler.RemoteInstanceId;
            }
        }
        internal bool IsConnected
        {
            get
            {
                return AsyncConnection != null && AsyncConnection.Connected;
            }
        }
 
        /// <summary>
        /// The payload is decrypted only when the header marks it encrypted and it is a non-empty
        /// multiple of 16 bytes, the AES block size. Routing order: chunk confirmations, then close
        /// requests, then requests (data handler first, stream handler if it returns null,
        /// otherwise a failure reply), then responses (data handler, then stream handler). On any
        /// exception a failure reply with the same command and ID is sent.
        /// </summary>
        protected void HandleTLMsg(object state)
        {
            TLMessage tlMsg = null;
            try
            {
                tlMsg = (TLMessage)state;
                if (tlMsg.MsgData.Length % 16 != 0)
                {
                    SC.Logging.LogDebug("Received not properly encrypted msg " + tlMsg.Header.Command.ToString());
                }
                if (tlMsg.MsgData.Length > 0 && tlMsg.Header.Encrypted && (tlMsg.MsgData.Length % 16) == 0)
                {
                    tlMsg.MsgData = this.AESCryptor.Decrypt(tlMsg.MsgData);
                }

                if (tlMsg.Header.Command == TLCommandType.TLConfirmStreamChunk)
                {
                    // The peer confirms receiving of a stream chunk, handle accordingly...
                    this.OutStreamChunkConfirmedByPeer(tlMsg.Header);
                }
                else if (tlMsg.Header.Command == TLCommandType.TLCloseStream)
                {
                    // The peer indicates that the stream processing should be cancelled.
                    lock (SentStreams)
                    {
                        streamRequestHandler.HandleCancelStreamRequest(tlMsg.Header, tlMsg.MsgData, SentStreams);
                    }
                }
                else if (tlMsg.Header.Request)
                {
                    // it's a request
                    byte[] respo = dataRequestHandler.HandleRequest(tlMsg.Header, tlMsg.MsgData);
                    if (respo != null)
                    {
                        // OK!
                        SendMessage(tlMsg.Header.Command, tlMsg.Header.Id, false, true, respo, true);
                    }
                    else
                    {
                        bool handled = streamRequestHandler.HandleRequest(tlMsg.Header, tlMsg.MsgData);
                        if (!handled)
                        {
                            SC.Logging.LogWarning("WARNING: TL client received unhandled request {0}, id {1}.", tlMsg.Header.Command, tlMsg.Header.Id);
                            this.SendMessage(tlMsg.Header.Command, tlMsg.Header.Id, false, false);
                        }
                    }
                }
                else
                {
                    //It's a response
                    if (!this.dataResponseHandler.HandleResponse(tlMsg))
                    {
                        if (!this.streamResponseHandler.HandleStreamResponse(tlMsg))
                        {
                            SC.Logging.LogWarning("WARNING: TL client received unhandled response {0}, id {1}.", tlMsg.Header.Command, tlMsg.Header.Id);
                        }
                    }

                }
                // Chunk confirmations and StreamInfo messages are excluded so they cannot release
                // a SendRequest waiter registered under the same ID.
                if (!tlMsg.Header.Request && tlMsg.Header.Command != TLCommandType.TLConfirmStreamChunk && tlMsg.Header.StreamType != TLStreamType.StreamInfo)
                {
                    // Stream chunk confirms are... special =)
                    ManualResetEventSlim setSignal;
                    if (WaitForResponseSignals.TryRemove((int)tlMsg.Header.Id, out setSignal))
                    {
                        // Signal that a response was received
                        try
                        {
                            setSignal.Set();
                        }
                        catch (ObjectDisposedException)
                        {
                            // Ignore it...
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                SC.Logging.LogError("Error handling message {0}: {1}.", tlMsg.Header.Command,ex);
                this.SendMessage(tlMsg.Header.Command, tlMsg.Header.Id, false, false);
            }

        }

        /// <summary>
        /// A null response object still produces a reply, but with Result set to false.
        /// </summary>
        internal bool SendResponse<T>(TLCommandHeader requestHeader, T responseObj) where T : BaseTransportObject, new()
        {
            if (requestHeader == null)
            {
                return false;
            }
            bool success = responseObj != null;
            byte[] data = BinarySerialization.Serialize<T>(responseObj);
            return this.SendMessage(requestHeader.Command, requestHeader.Id, false, success, data, true);
        }

        /// <summary>
        /// Appends the new bytes to the end of the buffer, then parses as many complete messages as
        /// it can. After each parsed message the buffer position is advanced by the header's
        /// MsgLength. Parsing stops when ReadMessage returns null.
        /// </summary>
        public void DataReceived(byte[] data, int length)
        {
            if (disposed)
            {
                return;
            }
            lock (this.messageStreamLocker)
            {
                messageStream.Seek(0, SeekOrigin.End);
                messageStream.Write(data, 0, length);
            }
            TLMessage msg;
            do
            {
                lock (this.messageStreamLocker)
                {
                    msg = TLMessage.ReadMessage(messageStream);
                    if (msg != null)
                    {
                        // Jump to data for msg data parsing
                        SC.Tools.MemorystreamSkip(this.messageStream, msg.Header.MsgLength);
                        // These message kinds are handled synchronously on the receiving thread
                        // before later bytes are parsed. Everything else goes to the queue.
                        if (msg.Header.StreamType == TLStreamType.StreamInfo ||
                            msg.Header.Command == TLCommandType.BrowserUpload ||
                            msg.Header.Command == TLCommandType.TLConfirmStreamChunk)
                        {
                            this.HandleTLMsg(msg);
                        }
                        else
                        {
                            this.msgQueue.Enqueue(msg);
                            // Each enqueued message schedules a worker. Surplus workers exit at
                            // once when the queue is empty or another worker holds the lock.
                            ThreadPool.QueueUserWorkItem((_msgParam) => { this.TlMsgQueueWorker(); });
                        }
                    }
                }

            } while (msg != null);

        }

        /// <summary>
        /// Monitor.TryEnter makes a worker return immediately if another is already draining. The
        /// outer loop re-checks the queue after releasing the lock, to catch messages enqueued just
        /// before Exit.
        /// </summary>
        private void TlMsgQueueWorker()
        {
            while (!this.msgQueue.IsEmpty && Monitor.TryEnter(this.tlMsgQueueWorkerLock))
            {
                TLMessage nextMsg;
                while (this.msgQueue.TryDequeue(out nextMsg))
                {
                    this.HandleTLMsg(nextMsg);
                }
                System.Threading.Monitor.Exit(this.tlMsgQueueWorkerLock);
            }
        }

        internal IAbstractSocket AsyncConnection { get; set; }
        
        /// <summary>
        /// IDs cycle through 0 to 65535; for example, a counter value of 65537 yields ID 1.
        /// </summary>
        internal ushort NewMessageId()
        {
            return (ushort)(System.Threading.Interlocked.Increment(ref this.RequestId) % 65536);
        }
        
        /// <summary>
        /// Sends a header-only message with no payload and no encryption.
        /// </summary>
        public bool SendMessage(TLCommandType cmd, ushort id, bool request, bool success)
        {
            return this.SendMessage(cmd, id, request, success, null, false);
        }
        public bool SendMessage(TLCommandType cmd, ushort id, bool request,
                                bool success, byte[] data, bool aesEnc)
        {
            TLCommandHeader header = new TLCommandHeader(cmd, request, id);
            header.Result = success;
            return SendMessage(header, data, aesEnc);
        }

        /// <summary>
        /// Sets disposed first so DataReceived drops new data and SendRequest waiters return
        /// default. It then disposes the connection, the receive buffer, any disposable pending
        /// responses and the stream request handler.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
                if (disposing)
                {
                    if (AsyncConnection != null)
                    {
                        AsyncConnection.Dispose();
                        AsyncConnection = null;
                    }
                    if(this.messageStream != null)
                    {
                        this.messageStream.Dispose();
                        this.messageStream = null;
                    }
                    if(this.ReceivedResponseObjects != null)
                    {
                        foreach (var value in this.ReceivedResponseObjects.Values)
                        {
                            if (value is IDisposable)
                            {
                                (value as IDisposable).Dispose();
                            }
                        }
                        ReceivedResponseObjects.Clear();
                        this.ReceivedResponseObjects = null;
                    }
                    
                    if(this.streamRequestHandler != null)
                    {
                        // Dispose all job requests of this TL instance
                        this.streamRequestHandler.Dispose();
                        this.streamRequestHandler = null;
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #region Helpers

        public bool SendMessage(TLCommandHeader header)
        {
            return this.SendMessage(header, null, false);
        }

        /// <summary>
        /// Builds a frame of the 8-byte header plus payload, with MsgLength counting both. The
        /// payload is encrypted first when requested. A payload whose frame would exceed 1048574
        /// bytes is dropped and only the header goes out, with Result set to false. For example, a
        /// 2,000,000-byte payload is sent as an 8-byte frame. All exceptions are logged and
        /// reported as false.
        /// </summary>
        public bool SendMessage(TLCommandHeader header, byte[] data, bool aesEncrypted = true)
        {
            try
            {
                if (data != null && aesEncrypted)
                {
                    data = this.AESCryptor.Encrypt(data);
                }

                if (header == null)
                {
                    return false;
                }

                if (AsyncConnection == null)
                {
                    SC.Logging.LogError("Could not send {0} message: No such connection.",header.Command);
                    return false;
                }

                if (data == null)
                {
                    // Without a payload the frame is just the header, so MsgLength equals the
                    // header size.
                    header.MsgLength = 8;
                    AsyncConnection.Send(header.Data);
                    return true;
                }

                using (var writeStream = new MemoryStream())
                {
                    BinaryWriter bWriter = new BinaryWriter(writeStream);
                    int msgLength = (data != null) ? data.Length : 0 ;
                    if ((msgLength + 8) > 1048574)
                    {
                        SC.Logging.LogWarning("Truncating message: it is too long ({0} bytes, {1} max.).", msgLength, 1048574);
                        msgLength = 0;
                        header.Result = false;
                    }
                    header.MsgLength = 8 + msgLength;
                    bWriter.Write(header.Data);
                    if(msgLength > 0)
                    {
                        bWriter.Write(data, 0, msgLength);
                    }
                    byte[] writableBytes = writeStream.ToArray();
                    // Guards the framing rule that MsgLength equals the total number of bytes
                    // actually sent.
                    if(writableBytes.Length != header.MsgLength)
                    {
                        SC.Logging.LogError("Could not send message: Header length and data size are not equal.");
                        return false;
                    }
                    AsyncConnection.Send(writableBytes);
                    return true;
                }
            }
            catch (Exception ex)
            {
                SC.Logging.LogError("Could not send {0} message: {1}.", header.Command, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// First sends a StreamInfo header under msgId, carrying the optional content (encrypted by
        /// default), then streams the data under the same header. The data is not sent if the
        /// StreamInfo message fails. A true result only means the StreamInfo was sent and
        /// SendStream returned.
        /// </summary>
        internal bool SendStreamInfoAndData<T>(TLCommandType cmd, ushort msgId,
                Stream streamToSend, bool computeAndSendContentHash, T content,
                bool isRequest, bool waitForChunkConfirmation) where T : BaseTransportObject, new()
        {
            TLCommandHeader requestHdr = new TLCommandHeader(cmd, isRequest, msgId);
            requestHdr.StreamType = TLStreamType.StreamInfo;
            bool sendSuccess;
            if (content != null)
            {
                byte[] uploadRequestBytes = BinarySerialization.Serialize<T>(content);
                sendSuccess = this.SendMessage(requestHdr, uploadRequestBytes);
            }
            else
            {
                sendSuccess = this.SendMessage(requestHdr);
            }
            if (sendSuccess)
            {
                this.SendStream(requestHdr, isRequest, streamToSend, computeAndSendContentHash, waitForChunkConfirmation);
                return true;
            }
            else
            {
                SC.Logging.LogError("Could not send StreamInfo Message. Stream data will not be send!");
                return false;
            }
        }
        /// <summary>
        /// This is the central method which sends a stream from point A to B
        /// In normal programms, it is used almost everywhere to transfer a stream...
        /// be it to the cloud, specific devices or even all devices.
        /// It also could be used in an asynchronous situation, where Instance A wants to
        /// transfer a stream to B and receiving the response is not necessary. In this case,
        /// the boolean 'request' needs to be set to false so that device B does not send a
        /// success/failure response.
        /// </summary>
        /// <param name="header">Header.</param>
        /// <param name="request">If set to <c>true</c> is request.</param>
        /// <param name="stream">Stream.</param>
        /// <param name="contentHash">If set to <c>true</c>, the content hash is computed and sent.</param>
        /// <param name="waitForChunkConfirmation">If set to <c>true</c>, waits for the peer to confirm chunks.</param>
        public void SendStream(TLCommandHeader header, bool request, Stream stream, bool contentHash, bool waitForChunkConfirmation)
        {
            // Blocks until sendState.Send returns. While it runs, the state is registered in
            // SentStreams so confirmations and close requests can reach it. The state is
            // unregistered and disposed afterwards.
            using (StreamState sendState = new StreamState(header, this, stream, request, contentHash))
            {
                sendState.WaitForChunkConfirmation = waitForChunkConfirmation;
                lock (SentStreams)
                {
                    SentStreams[header.Id] = sendState;
                }
                sendState.Send(null);
                lock (SentStreams)
                {
                    SentStreams.Remove(header.Id);
                }
            }
        }
        /// <summary>
        /// Handles ChunkedStreamWriter.ChunkWritten by confirming the written chunk to the peer
        /// under its header ID.
        /// </summary>
        internal void ChunkedStreamWriterOutputStream_ChunkWritten(object sender, ConfirmChunkWrittenEventArgs e)
        {
            if (e != null)
            {
                ConfirmChunk(e.HeaderID);
            }
            else
            {
                SC.Logging.LogError("Could not confirm chunk! ConfirmChunkWrittenEventArgs is null!!");
            }
        }
        internal void ConfirmChunk(ushort id)
        {
            // Sent with the request flag set, but the receiving HandleTLMsg checks for
            // TLConfirmStreamChunk before the request flag, so it reaches
            // OutStreamChunkConfirmedByPeer.
            SendMessage(TLCommandType.TLConfirmStreamChunk, id, true, true);
        }
        /// <summary>
        /// Confirmations for IDs with no registered outgoing stream, such as streams that already
        /// finished, are ignored.
        /// </summary>
        private void OutStreamChunkConfirmedByPeer(TLCommandHeader header)
        {
            StreamState inStream = null;
            bool found = false;
            if (header != null)
            {
                lock (SentStreams)
                {
                    found = SentStreams.TryGetValue(header.Id, out inStream);
                }
            }
            if (found)
            {
                if (inStream != null)
                {
                    inStream.ChunkConfirmedByPeer();
                }
            }
        }


        internal enum StreamMsgHandlerResponse { StreamIncomplete, StreamComplete, StreamDataFailure}

        /// <summary>
        /// FollowingChunks messages are written into the writer. A write failure sends
        /// TLCloseStream to the peer. A LastChunk message sets the expected length and, if present,
        /// the expected hash. Completion needs the byte total to equal the expected length, which
        /// stays -1 until LastChunk arrives. Example: LastChunk announces 1000 bytes; with 600
        /// written the result is StreamIncomplete, and with 1000 written and a matching hash it is
        /// StreamComplete.
        /// </summary>
        internal StreamMsgHandlerResponse HandleReceivedStreamMsg(TLCommandHeader header, byte[] msgData, ChunkedStreamWriter targetWriter)
        {

            if (header.StreamType == TLStreamType.FollowingChunks)
            {
                StreamContentChunk contentChunk = BinarySerialization.Deserialize<StreamContentChunk>(msgData);
                byte[] chunkData = contentChunk.Content;
                try
                {
                    targetWriter.WriteChunk(chunkData, 0, chunkData.Length, contentChunk.ChunkID, header.Id);
                }
                catch (EndOfStreamException )
                {
                    SC.Logging.LogError("Error writing received chunk into the target stream.");
                    this.SendMessage(TLCommandType.TLCloseStream, header.Id, false, false);
                }
            }
            else if (header.StreamType == TLStreamType.LastChunk)
            {
                StreamLastChunkMsg lastChunk = BinarySerialization.Deserialize<StreamLastChunkMsg>(msgData);
                // Assigning the length can itself close the output and signal completion if all
                // bytes are already written.
                targetWriter.ExpectedLength = lastChunk.OverallFileLength;
                if (lastChunk.Adler32Checksum.HasValue)
                {
                    targetWriter.ExpectedHash = lastChunk.Adler32Checksum.Value;
                }
                if(targetWriter.ExpectedLength < targetWriter.TotalBytesWrittenToStream)
                {
                    // Hm, would be bad.
                    SC.Logging.LogError("Data corruption: Stream id {0} received more data than expected, {1} bytes total, {2} expected.", header.Id, targetWriter.TotalBytesWrittenToStream, targetWriter.ExpectedLength);
                }
            }
            if (targetWriter.ExpectedLength == targetWriter.TotalBytesWrittenToStream)
            {
                // The hash is compared only when the sender supplied one; without it, a matching
                // length alone counts as complete.
                if (targetWriter.ExpectedHash != null)
                {
                    if (targetWriter.ExpectedHash != targetWriter.ContentHash)
                    {
                        SC.Logging.LogError("Stream hashes do not match!");
                        return StreamMsgHandlerResponse.StreamDataFailure;
                    }
                    else
                    {
                        SC.Logging.LogDebug("Hashs do match.");
                    }
                }
                return StreamMsgHandlerResponse.StreamComplete;
            }
            return StreamMsgHandlerResponse.StreamIncomplete;
        }
        

        #endregion
    }
}
