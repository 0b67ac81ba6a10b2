/*
 * The reading side of a ConsumerProducerStream. Read takes the bytes the producer side has
 * written (waiting for at least one, see ConsumerProducerStream.Read); closing it tells the
 * producer that nobody reads any more (ConsumerClose), so further writes fail. Position is the
 * number of bytes read so far.
 */
using System;
using System.IO;

namespace BaseServer.Core.TL {
    public class ConsumerStream : Stream {
        private readonly ConsumerProducerStream parent;
        private bool closed;

        public ConsumerStream(ConsumerProducerStream parent) {
            this.parent = parent;
        }

        public override bool CanRead {
            get { return !closed; }
        }

        public override bool CanSeek {
            get { return false; }
        }

        public override bool CanWrite {
            get { return false; }
        }

        public override long Length {
            get { throw new NotSupportedException(); }
        }

        public override long Position {
            get { return parent.totalBytesRead; }
            set { throw new NotSupportedException(); }
        }

        public override int Read(byte[] buffer, int offset, int count) {
            if(closed) {
                return 0;
            }
            return parent.Read(buffer, offset, count);
        }

        public override void Write(byte[] buffer, int offset, int count) {
            throw new NotSupportedException();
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
                parent.ConsumerClose();
            }
            base.Dispose(disposing);
        }
    }
}
