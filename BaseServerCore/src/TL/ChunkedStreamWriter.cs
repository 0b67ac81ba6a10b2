/*
 * Reassembles a byte stream from numbered chunks that may arrive out of order, writing them to an
 * output stream in ascending chunk order starting at chunk 0. The output stream can be attached
 * later. WriteChunk writes a chunk at once when it is the next in sequence, and otherwise copies
 * it into a sorted buffer. CheckForBufferedChunksToWrite then drains any buffered chunks that have
 * become consecutive. Each written chunk adds to the byte total, optionally extends a running
 * Adler-32 checksum, and raises ChunkWritten with the header ID recorded for it. When the total
 * reaches ExpectedLength, on cancellation, or on a write failure, WaitTillCompleteHandle is set so
 * a waiting thread can resume.
 */
using BaseServer.Core.TL.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading;

using SC = SharedClasses;

namespace BaseServer.Core.TL
{
    // Allows async sending and receiving of chunks.
    public class ChunkedStreamWriter : IDisposable
    {
        /// <summary>
        /// ExpectedLength starts at -1, which the byte total can never equal, so completion is only
        /// signalled once a real length is assigned. ContentHash starts at 1, the Adler-32 starting
        /// value, and each written chunk is chained onto it.
        /// </summary>
        internal ChunkedStreamWriter(bool computeHash)
        {
            this.outputStream = null;
            this.ExpectedLength = -1;
            this.ContentHash = 1;
            this.WaitTillCompleteHandle = new ManualResetEventSlim(false);
            this.computeHash = computeHash;
        }
        internal CancellationToken CancellationToken { get; set; }
        internal  ManualResetEventSlim WaitTillCompleteHandle { get; set; }
        Stream outputStream;
        // Sorted by chunkId - sorted ascending
        SortedDictionary<int, byte[]> chunksToWrite = new SortedDictionary<int, byte[]>();
        /// <summary>
        /// Guards the output stream writes, the chunk buffer, lastChunkWritten and the byte total.
        /// </summary>
        object writeChunkLock = new object();
        /// <summary>
        /// ID of the last chunk written, starting at -1 so that chunk 0 is the first one that can
        /// be written.
        /// </summary>
        int lastChunkWritten = -1;
        bool computeHash;
        long totalBytesWrittenToStream;
        public int ContentHash { get; private set; }
        internal int? ExpectedHash { get; set; }
        /// <summary>
        /// Records the header ID of each received chunk so ChunkWritten can report it. It also
        /// takes part in duplicate detection. Entries are removed only when a ChunkWritten handler
        /// is attached at confirmation time.
        /// </summary>
        Dictionary<int, ushort> chunkIDToHeaderIDLink = new Dictionary<int, ushort>();
        internal event EventHandler<ConfirmChunkWrittenEventArgs> ChunkWritten;
        long _expectedLength;

        bool disposed;

        /// <summary>
        /// The setter runs the completion check, so a length that arrives after all data has
        /// already been written completes the writer immediately.
        /// </summary>
        internal long ExpectedLength
        {
            get
            {
                return _expectedLength;
            }
            set
            {
                _expectedLength = value;
                CheckIfComplete();
            }
        }
        public long TotalBytesWrittenToStream
        {
            get
            {
                lock (writeChunkLock)
                {
                return totalBytesWrittenToStream;
                }
            }
        }
        /// <summary>
        /// Chunks may arrive before a stream is attached. Attaching one flushes every buffered
        /// chunk that continues the sequence from lastChunkWritten.
        /// </summary>
        internal void SetOutputStream(Stream stream)
        {
            this.outputStream = stream;
            CheckForBufferedChunksToWrite();
        }
        public Stream OutputStream
        {
            get
            {
                return this.outputStream;
            }
        }

        /// <summary>
        /// Looks up the header ID stored for the chunk and passes it to subscribers. With no
        /// subscriber nothing is raised and the mapping entry stays.
        /// </summary>
        private void ConfirmChunkWritten(int chunkID)
        {
            if (ChunkWritten != null)
            {
                ushort requestID;
                if (chunkIDToHeaderIDLink.TryGetValue(chunkID, out requestID))
                {
                    ChunkWritten(this, new ConfirmChunkWrittenEventArgs(requestID));
                    chunkIDToHeaderIDLink.Remove(chunkID);
                }
                else
                {
                    SC.Logging.LogError("Could not confirm chunk {0}!!! Could not determine original request ID!", chunkID);
                }
            }
        }

        /// <summary>
        /// On cancellation, closes and drops the output stream and releases waiters, returning true
        /// so the caller stops. Afterwards outputStream is null, so later chunks are only buffered.
        /// </summary>
        private bool CheckForCancel()
        {
            if (this.CancellationToken.IsCancellationRequested)
            {
                if (outputStream != null)
                {
                    outputStream.Close();
                    outputStream = null;
                }
                this.WaitTillCompleteHandle.Set();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Example: chunk 1 arrives first and is copied into the buffer. Chunk 0 then arrives and
        /// is written directly. The drain call that follows writes chunk 1. A chunk whose ID is at
        /// or below the last written one, is already buffered, or is still awaiting confirmation is
        /// logged and dropped before being registered.
        /// </summary>
        public void WriteChunk(byte[] data, int offset, int count, int chunkId, ushort headerID)
        {
            lock (writeChunkLock)
            {
                if (CheckForCancel())
                    return;
                if (chunkId <= lastChunkWritten || chunksToWrite.ContainsKey(chunkId) || chunkIDToHeaderIDLink.ContainsKey(chunkId))
                {
                    SC.Logging.LogError("Ignoring chunk {0}: it was already received or written.", chunkId);
                    return;
                }
                // Registered before writing or buffering, so a repeat of this ID is rejected even
                // while the chunk is still buffered.
                chunkIDToHeaderIDLink.Add(chunkId, headerID);

                if (chunkId == lastChunkWritten + 1 && outputStream != null && outputStream.CanWrite)
                {
                    try
                    {
                        outputStream.Write(data, offset, count);
                        outputStream.Flush();
                    }
                    catch (SocketException)
                    {
                        WaitTillCompleteHandle.Set();
                        throw new EndOfStreamException();
                    }
                    catch (EndOfStreamException)
                    {
                        WaitTillCompleteHandle.Set();
                        throw;
                    }
                    catch (HttpListenerException)
                    {
                        WaitTillCompleteHandle.Set();
                        throw new EndOfStreamException();
                    }
                    catch (IOException)
                    {
                        WaitTillCompleteHandle.Set();
                        throw new EndOfStreamException();
                    }
                    // The checksum is chained in write order, so it matches a hash computed over
                    // the reassembled stream.
                    if (this.computeHash)
                        ContentHash = Common.Checksum.Adler32(data, ContentHash, offset, count);
                    Interlocked.Add(ref totalBytesWrittenToStream, count);
                    lastChunkWritten = chunkId;
                    this.ConfirmChunkWritten(chunkId);
                }
                else
                {
                    // The chunk is copied because the caller's array and offset only describe the
                    // data for the duration of this call.
                    byte[] chunkData = new byte[count];
                    Buffer.BlockCopy(data, offset, chunkData, 0, count);
                    chunksToWrite.Add(chunkId, chunkData);
                }
            }
            // Called outside the lock; both calls take or read the shared state themselves.
            this.CheckIfComplete();
            CheckForBufferedChunksToWrite();
        }

        /// <summary>
        /// Snapshots the keys because written chunks are removed while iterating. Example: with
        /// last written 1 and buffered chunks 2, 3 and 5, the first pass writes 2 and 3. The second
        /// pass finds no chunk 4 and ends, leaving 5 buffered.
        /// </summary>
        private void CheckForBufferedChunksToWrite()
        {
            lock (writeChunkLock)
            {
                if (CheckForCancel())
                    return;
                if (outputStream != null)
                {
                    bool wroteChunkInLoop;
                    do
                    {
                        if (CheckForCancel())
                            return;
                        wroteChunkInLoop = false;
                        List<int> chunkIDs = new List<int>();
                        foreach (var id in chunksToWrite.Keys)
                        {
                            chunkIDs.Add(id);
                        }
                        foreach (var chunkId in chunkIDs)
                        {
                            if (chunkId == lastChunkWritten + 1 && outputStream.CanWrite)
                            {
                                try
                                {
                                    outputStream.Write(chunksToWrite[chunkId], 0, chunksToWrite[chunkId].Length);
                                    outputStream.Flush();
                                }
                                catch (SocketException)
                                {
                                    WaitTillCompleteHandle.Set();
                                    throw new EndOfStreamException();
                                }
                                catch (EndOfStreamException)
                                {
                                    WaitTillCompleteHandle.Set();
                                    throw;
                                }
                                catch (HttpListenerException)
                                {
                                    WaitTillCompleteHandle.Set();
                                    throw new EndOfStreamException();
                                }
                                catch (IOException)
                                {
                                    WaitTillCompleteHandle.Set();
                                    throw new EndOfStreamException();
                                }
                                if (this.computeHash)
                                    ContentHash = Common.Checksum.Adler32(chunksToWrite[chunkId], ContentHash, 0, chunksToWrite[chunkId].Length);
                                Interlocked.Add(ref totalBytesWrittenToStream, chunksToWrite[chunkId].Length);
                                lastChunkWritten = chunkId;
                                chunksToWrite.Remove(chunkId);
                                this.ConfirmChunkWritten(chunkId);
                                wroteChunkInLoop = true;
                            }
                        }
                    }
                    while (wroteChunkInLoop);
                }
            }
            this.CheckIfComplete();
        }

        /// <summary>
        /// Completion is judged purely by byte count against ExpectedLength. Because WriteChunk and
        /// the drain both call this, it can run more than once. Close errors are logged rather than
        /// thrown.
        /// </summary>
        private void CheckIfComplete()
        {
            if (totalBytesWrittenToStream == this.ExpectedLength)
            {
                if (OutputStream != null)
                {
                    try
                    {
                        OutputStream.Close();
                    }
                    catch (Exception ex)
                    {
                        SC.Logging.LogError("Error while closing output stream: " + ex.Message);
                    }
                }
                if (this.WaitTillCompleteHandle != null)
                {
                    this.WaitTillCompleteHandle.Set();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The handle is set before it is disposed so any thread blocked on it wakes up. The chunk
        /// buffer is cleared on both dispose paths.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if(this.WaitTillCompleteHandle != null)
                    {
                        this.WaitTillCompleteHandle.Set();
                        this.WaitTillCompleteHandle.Dispose();
                        this.WaitTillCompleteHandle = null;
                    }
                    if(this.outputStream != null)
                    {
                        this.outputStream.Dispose();
                        this.outputStream = null;
                    }


                }
                chunksToWrite.Clear();
                chunksToWrite = null;
                disposed = true;
            }
        }
    }

}
