/*
 * Acts as an in-memory byte pipe between a writing thread and a reading thread, holding each byte
 * as its own item in a BlockingCollection. Write adds bytes under writeLock, and Read drains them
 * under readLock, polling every 5 ms while the queue is empty. ProducerClose marks adding as
 * complete, so Read returns 0 once the leftover bytes are gone, while ConsumerClose makes later
 * writes throw. Two wrapper streams, each given this instance, are built in the constructor and
 * exposed for the two sides.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

using SharedClasses;

namespace BaseServer.Core.TL {
    /// <summary>
    /// Implemnets a stream that allows to consume bytes written to it.
    /// </summary>
    /// <remarks>
    /// Since this is used by a socket server for send operations it can happen that the producer has already closed the stream
    /// but there are still bytes in the internal buffer. These bytes can still be read by the consumer.
    /// </remarks>
    public class ConsumerProducerStream : Stream {
        /// <summary>
        /// One item per byte, so Count is the number of unread bytes, which CanWrite, BufferFull
        /// and the warning in Write measure.
        /// </summary>
        private BlockingCollection<byte> internalDataBlocks = new BlockingCollection<byte>();
        /// <summary>
        /// Writes and reads use separate locks, so one writer and one reader can work at the same
        /// time, while concurrent calls on the same side are serialized.
        /// </summary>
        private object writeLock = new object();
        private object readLock = new object();

        private volatile bool disposed = false;

        /// <summary>
        /// These counters only grow, so when no call is in progress, written minus read equals the
        /// bytes still queued.
        /// </summary>
        internal long totalBytesWritten = 0;
        internal long totalBytesRead = 0;

        /// <summary>
        /// This is volatile so that Write and Read on other threads see a ConsumerClose without
        /// taking writeLock.
        /// </summary>
        private volatile bool closedByConsumer;


        private Stream _producerStream;
        private Stream _consumerStream;

        /// <summary>
        /// Both wrappers receive this instance, so they share its queue and its closed flags.
        /// </summary>
        public ConsumerProducerStream() {
            this._consumerStream = new ConsumerStream(this);
            this._producerStream = new ProducerStream(this);
        }

        /// <summary>
        /// Disposes the queue, then the consumer wrapper, then closes the producer wrapper;
        /// disposed is set even when called with disposing false.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(!disposed) {
                if(disposing) {
                    if(this.internalDataBlocks != null) {
                        this.internalDataBlocks.Dispose();
                        this.internalDataBlocks = null;
                    }
                    if(this._consumerStream != null) {
                        this._consumerStream.Dispose();
                        this._consumerStream = null;
                    }
                    if(this._producerStream != null) {
                        this._producerStream.Close();
                        this._producerStream = null;
                    }
                }
                disposed = true;
            }
        }

        public Action OnConsumerClosedCallback { get; }


        public override bool CanWrite {
            get {
                // A writer can check this before calling Write. It turns false at one million
                // queued bytes, after disposal or after ConsumerClose. Write itself does not
                // consult it.
                return !disposed && this.internalDataBlocks.Count < 1000000 && !closedByConsumer; 
            }
        }

        public Stream ProducerStream {
            get {
                return this._producerStream;
            }
        }

        public Stream ConsumerStream {
            get {
                return this._consumerStream;
            }
        }

        /// <summary>
        /// After CompleteAdding, any further Add in Write throws InvalidOperationException. Read
        /// still returns the bytes left in the queue and returns 0 after that.
        /// </summary>
        public void ProducerClose() {
            if(!disposed && this.internalDataBlocks != null) {
                this.internalDataBlocks.CompleteAdding();
            }
        }

        public void ConsumerClose() {
            // The flag is set under writeLock, so a Write that is already copying finishes its
            // whole buffer first; a Write that starts later throws EndOfStreamException.
            lock(this.writeLock) {
                this.closedByConsumer = true;
                if(this.OnConsumerClosedCallback != null) {
                    this.OnConsumerClosedCallback();
                }
            }
        }

        public bool IsClosedByConsumer {
            get {
                return this.closedByConsumer;
            }
        }

        public bool BufferFull {
            get {
                return this.internalDataBlocks.Count > 1000000;
            }
        }

        /// <summary>
        /// Adds all bytes to the internal buffer.
        /// Throws if the stream was already closed by the consumer.
        /// </summary>
        /// <param name="buffer"></param>
        public override void Write(byte[] buffer, int offset, int count) {
            if(!this.closedByConsumer) {
                if(buffer != null) {
                    lock(this.writeLock) {
                        // Each byte is added separately: a call with offset 2 and count 3 queues
                        // buffer[2], buffer[3] and buffer[4] and raises totalBytesWritten by 3.
                        for(int i = 0; i < count; i++) {
                            this.internalDataBlocks.Add(buffer[offset + i]);
                            this.totalBytesWritten++;
                        }
                    }
                    // This only logs; the bytes have already been queued and nothing is refused.
                    if(this.internalDataBlocks.Count > 2000000) {
                        Logging.LogDebug("Warning, ConsumerProducerStream internalDataBlocks exceed temp size!!! Size: {0}", this.internalDataBlocks.Count);
                    }
                }
            } else {
                throw new EndOfStreamException("The stream was closed by the consumer.");
            }
        }

        /// <summary>
        /// Tries to fill the buffer with bytes from the internal buffer.
        /// If not enough bytes are available the number of bytes read will be smaller
        /// than the requested size. Waits until at least one byte is available unless the stream is completed, disposed or closed by the consumer.
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns>0 if nothing could be read because the stream is completed, disposed or closed by the consumer. Otherwise the number of bytes read.</returns>
        public override int Read(byte[] buffer, int offset, int count) {
            // Holding readLock for the whole call keeps the bytes returned by one Read contiguous
            // when several threads read.
            lock(this.readLock) {
                if(buffer == null) {
                    return 0;
                }
                // IsCompleted is true only after ProducerClose and once the queue is empty, so
                // bytes queued before the producer closed are still delivered.
                if(this.IsCompletedOrDisposed()) {
                    return 0;
                }
                int counter = 0;
                // Example: with count 10 and 4 bytes queued, the loop takes 4, TryTake then fails
                // with counter at 4, and the call returns 4 without waiting. With nothing queued,
                // it sleeps 5 ms and retries until a byte arrives or a stop condition holds.
                while(counter < count) {
                    byte data;
                    if(this.TryTakeByte(out data)) {
                        buffer[offset + counter] = data;
                        counter++;
                    } else {
                        if(counter > 0) {
                            this.totalBytesRead += counter;
                            this.ReportDataRead();
                            return counter;
                        } else {
                            if(this.IsCompletedOrDisposed() || this.closedByConsumer) {
                                return 0;
                            } else {
                                Thread.Sleep(5);
                            }
                        }
                    }
                }
                // Reached only when the whole requested count was filled from the queue.
                this.totalBytesRead += counter;
                this.ReportDataRead();
                return counter; 
            } 
        }

        private bool TryTakeByte(out byte data) {
            BlockingCollection<byte> blocks = this.internalDataBlocks;
            data = 0;
            try {
                return blocks != null && blocks.TryTake(out data);
            } catch(ObjectDisposedException) {
                return false;
            }
        }

        private bool IsCompletedOrDisposed() {
            BlockingCollection<byte> blocks = this.internalDataBlocks;
            try {
                return this.disposed || blocks == null || blocks.IsCompleted;
            } catch(ObjectDisposedException) {
                return true;
            }
        }

        private void ReportDataRead() {
            // The handler runs on the thread pool, so it cannot block a reader that still holds
            // readLock. Its exceptions are logged and swallowed.
            ThreadPool.QueueUserWorkItem((state) => {
                try {
                    if(this.DataRead != null) {
                        this.DataRead(this, null);
                    }
                } catch(Exception e) {
                    Logging.LogError(e.StackTrace);
                }
            });
        }

        public override bool CanRead {
            get {
                throw new NotImplementedException();
            }
        }

        public override bool CanSeek {
            get {
                throw new NotImplementedException();
            }
        }

        public override void Flush() {
            throw new NotImplementedException();
        }

        public override long Length {
            get {
                throw new NotImplementedException();
            }
        }

        public override long Position {
            get {
                throw new NotImplementedException();
            }
            set {
                throw new NotImplementedException();
            }
        }

        public override long Seek(long offset, SeekOrigin origin) {
            throw new NotImplementedException();
        }

        public override void SetLength(long value) {
            throw new NotImplementedException();
        }

        private EventHandler DataRead;
    }
}
