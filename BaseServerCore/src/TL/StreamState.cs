/*
 * Sending side of a chunked TL stream, the counterpart of ChunkedStreamWriter. Send reads the
 * source from the given position (to its end when the length is -1) and sends every block as a
 * StreamContentChunk (FollowingChunks) with chunk ids counting up from 0, then a
 * StreamLastChunkMsg (LastChunk) with the overall length and, when asked, the Adler32 of all bytes
 * sent. All messages carry the command and id of the stream's header. With
 * WaitForChunkConfirmation, at most MaxUnconfirmedChunks chunks are in flight: each
 * TLConfirmStreamChunk from the peer (ChunkConfirmedByPeer) frees one. CloseStream stops the
 * sending; the state owns the source stream and closes it when disposed.
 */
using System;
using System.IO;
using System.Threading;
using BaseServer.Core.Common;
using BaseServer.TransportObjects.Operations.Streams;
using SharedClasses;

namespace BaseServer.Core.TL
{
    /// <summary>
    /// Sends one source stream as numbered chunks, while the peer's confirmations and closing can
    /// arrive from other threads. Send runs the whole transfer in a single call: it skips to the
    /// start position, reads blocks of up to ChunkSize bytes, optionally chains the Adler32 over
    /// them, and sends each block. When confirmations are on, a counter guarded by confirmationLock
    /// limits how many chunks are unconfirmed. ChunkConfirmedByPeer and CloseStream wake a sender
    /// that is waiting on that lock. The volatile closed flag is how CloseStream and Dispose make
    /// the send loop stop.
    /// </summary>
    internal class StreamState : IDisposable
    {
        /// <summary>
        /// 65536 bytes per chunk; a 200000-byte source goes out as three full chunks and one of
        /// 3392 bytes, with ids 0 to 3.
        /// </summary>
        private const int ChunkSize = 64 * 1024;
        /// <summary>
        /// With 64 KiB chunks, at most 512 KiB are sent ahead of the peer's confirmations.
        /// </summary>
        private const int MaxUnconfirmedChunks = 8;
        /// <summary>
        /// Milliseconds that each single wait for a free slot may last before the transfer is given
        /// up.
        /// </summary>
        private const int ConfirmationTimeout = 90000;

        private readonly TLCommandType command;
        private readonly ushort id;
        /// <summary>
        /// Copied into every chunk header and into the close message.
        /// </summary>
        private readonly bool request;
        private readonly bool contentHash;
        /// <summary>
        /// Bytes of the source skipped before the first chunk.
        /// </summary>
        private readonly long position;
        /// <summary>
        /// Number of bytes to send; -1 means everything up to the end of the source.
        /// </summary>
        private readonly long length;
        private readonly TCPTL tcpTransportLayer;
        private Stream stream;

        private readonly object confirmationLock = new object();
        /// <summary>
        /// Chunks sent but not yet confirmed; read and changed only while holding confirmationLock.
        /// </summary>
        private int unconfirmedChunks;
        /// <summary>
        /// Volatile because other threads set it while Send's loop reads it.
        /// </summary>
        private volatile bool closed;
        private bool disposed;

        internal StreamState(TLCommandHeader header, TCPTL tcpTransportLayer, Stream stream, bool request, bool contentHash)
            : this(header, tcpTransportLayer, stream, request, contentHash, 0, -1)
        {
        }

        internal StreamState(TLCommandHeader header, TCPTL tcpTransportLayer, Stream stream, bool request, bool contentHash, long position, long length)
        {
            this.command = header.Command;
            this.id = header.Id;
            this.tcpTransportLayer = tcpTransportLayer;
            this.stream = stream;
            this.request = request;
            this.contentHash = contentHash;
            this.position = position;
            this.length = length;
        }

        internal bool WaitForChunkConfirmation { get; set; }

        /// <summary>
        /// The state argument is not used.
        /// </summary>
        internal void Send(object state)
        {
            if (stream == null)
            {
                Logging.LogError("Stream {0} of {1}: there is no content to send.", id, command);
                // The peer gets a close message instead of waiting for chunks that will never
                // come.
                SendClose();
                return;
            }
            try
            {
                SkipToPosition();

                byte[] buffer = new byte[ChunkSize];
                int chunkId = 0;
                long totalSent = 0;
                // Adler32 starts from 1 and is chained from block to block, so the final value
                // covers all bytes sent.
                int hash = 1;
                while (!closed && (length < 0 || totalSent < length))
                {
                    // With length 100000 and 65536 already sent, the read asks for 34464 bytes,
                    // which keeps the total from going past length.
                    int toRead = length < 0 ? ChunkSize : (int)Math.Min(ChunkSize, length - totalSent);
                    // Read may return fewer bytes than asked; totalSent counts only what was
                    // actually read.
                    int read = stream.Read(buffer, 0, toRead);
                    if (read <= 0)
                    {
                        break;
                    }
                    // The read buffer is reused on the next pass, so each chunk gets its own copy
                    // of its bytes.
                    byte[] content = new byte[read];
                    Buffer.BlockCopy(buffer, 0, content, 0, read);
                    if (contentHash)
                    {
                        hash = Checksum.Adler32(content, hash, 0, read);
                    }
                    // A slot is reserved before the chunk is sent, so the chunk counts as
                    // unconfirmed from that moment.
                    if (WaitForChunkConfirmation && !WaitForFreeChunkSlot())
                    {
                        Logging.LogError("Stream {0} of {1}: the peer did not confirm chunks for {2} ms.", id, command, ConfirmationTimeout);
                        SendClose();
                        return;
                    }
                    if (!tcpTransportLayer.SendMessage(NewHeader(TLStreamType.FollowingChunks), BinarySerialization.Serialize(new StreamContentChunk(chunkId, content))))
                    {
                        Logging.LogError("Stream {0} of {1}: could not send chunk {2}.", id, command, chunkId);
                        // When the connection cannot send, no close or last-chunk message is
                        // attempted.
                        return;
                    }
                    chunkId++;
                    totalSent += read;
                }
                // A stream closed by the peer or by Dispose ends without a last chunk.
                if (closed)
                {
                    Logging.LogInfo("Stream {0} of {1} was closed after {2} bytes.", id, command, totalSent);
                    return;
                }
                // A source shorter than length still ends normally; the last chunk reports the
                // bytes actually sent.
                if (length >= 0 && totalSent < length)
                {
                    Logging.LogWarning("Stream {0} of {1} ended after {2} of {3} bytes.", id, command, totalSent, length);
                }
                // chunkId now equals the number of chunks sent, e.g. 4 after chunks 0 to 3.
                var lastChunk = new StreamLastChunkMsg(chunkId, totalSent);
                if (contentHash)
                {
                    lastChunk.Adler32Checksum = hash;
                }
                if (!tcpTransportLayer.SendMessage(NewHeader(TLStreamType.LastChunk), BinarySerialization.Serialize(lastChunk)))
                {
                    Logging.LogError("Stream {0} of {1}: could not send the last chunk.", id, command);
                }
            }
            catch (Exception ex)
            {
                // Only I/O-type failures are handled here; any other exception propagates to the
                // caller.
                if (!(ex is IOException || ex is ObjectDisposedException || ex is NotSupportedException || ex is InvalidOperationException))
                {
                    throw;
                }
                // Closing the source from CloseStream can make a pending Read throw; the closed
                // flag marks that as an expected end, not a failure.
                if (closed)
                {
                    Logging.LogInfo("Stream {0} of {1} was closed.", id, command);
                }
                else
                {
                    Logging.LogError("Stream {0} of {1} failed: {2}", id, command, ex.Message);
                    SendClose();
                }
            }
        }

        internal void ChunkConfirmedByPeer()
        {
            lock (confirmationLock)
            {
                // The check keeps extra or repeated confirmations from making the counter
                // negative.
                if (unconfirmedChunks > 0)
                {
                    unconfirmedChunks--;
                }
                // Wakes the sender blocked in WaitForFreeChunkSlot.
                Monitor.PulseAll(confirmationLock);
            }
        }

        internal void CloseStream()
        {
            // Set before the pulse so the woken sender sees closed and leaves its wait loop.
            closed = true;
            lock (confirmationLock)
            {
                Monitor.PulseAll(confirmationLock);
            }
            var source = stream;
            if (source != null)
            {
                // Closing the source makes Send's next read fail or end, which Send treats as a
                // closed stream.
                source.Close();
            }
        }

        private bool WaitForFreeChunkSlot()
        {
            lock (confirmationLock)
            {
                // The loop checks again after every wake-up, because PulseAll also wakes the
                // sender when no slot became free.
                while (unconfirmedChunks >= MaxUnconfirmedChunks && !closed)
                {
                    // Monitor.Wait returns false when no pulse came within ConfirmationTimeout.
                    if (!Monitor.Wait(confirmationLock, ConfirmationTimeout))
                    {
                        return false;
                    }
                }
                unconfirmedChunks++;
                return true;
            }
        }

        private void SkipToPosition()
        {
            if (position <= 0)
            {
                return;
            }
            // A seekable source is moved directly; any other source is read and discarded up to
            // position.
            if (stream.CanSeek)
            {
                stream.Seek(position, SeekOrigin.Begin);
                return;
            }
            byte[] skipBuffer = new byte[ChunkSize];
            long skipped = 0;
            while (skipped < position)
            {
                int read = stream.Read(skipBuffer, 0, (int)Math.Min(skipBuffer.Length, position - skipped));
                if (read <= 0)
                {
                    // EndOfStreamException is an IOException, so Send catches it, logs it and
                    // sends a close message.
                    throw new EndOfStreamException("The stream ended before position " + position + ".");
                }
                skipped += read;
            }
        }

        private TLCommandHeader NewHeader(TLStreamType streamType)
        {
            // Every message gets a new header with the stream's command, request flag and id.
            var header = new TLCommandHeader(command, request, id);
            header.StreamType = streamType;
            return header;
        }

        private void SendClose()
        {
            tcpTransportLayer.SendMessage(TLCommandType.TLCloseStream, id, request, false);
        }

        public void Dispose()
        {
            // Repeated calls do nothing; setting closed also stops a Send loop that is still
            // running.
            if (!disposed)
            {
                disposed = true;
                closed = true;
                if (stream != null)
                {
                    stream.Dispose();
                    stream = null;
                }
            }
        }
    }
}
