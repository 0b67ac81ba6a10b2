/*
 * The writing side of a ConsumerProducerStream. Write queues the bytes for the consumer side and
 * throws EndOfStreamException once the consumer has closed; closing it marks the end of the data
 * (ProducerClose), after which the consumer reads what is left and then 0. Position is the number
 * of bytes written so far.
 */
using System;
using System.IO;

namespace BaseServer.Core.TL {
    public class ProducerStream : Stream {
        private readonly ConsumerProducerStream parent;
        private bool closed;

        public ProducerStream(ConsumerProducerStream parent) {
            this.parent = parent;
        }

        public override bool CanRead {
            get { return false; }
        }

        public override bool CanSeek {
            get { return false; }
        }

        public override bool CanWrite {
            get { return !closed; }
        }

        public override long Length {
            get { throw new NotSupportedException(); }
        }

        public override long Position {
            get { return parent.totalBytesWritten; }
            set { throw new NotSupportedException(); }
        }

        public override int Read(byte[] buffer, int offset, int count) {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count) {
            if(closed) {
                throw new ObjectDisposedException(GetType().Name);
            }
            parent.Write(buffer, offset, count);
        }

        public override void Flush() {
        }

        public override long Seek(long offset, SeekOrigin origin) {
            throw new NotSupportedException();
        }

        public override void SetLength(long value) {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing) {
            if(!closed) {
                closed = true;
                parent.ProducerClose();
            }
            base.Dispose(disposing);
        }
    }
}
