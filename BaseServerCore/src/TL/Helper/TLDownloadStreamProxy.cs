/*
 * A download answer whose content is a local stream (a file, a zip being written, an icon).
 * DownloadTo copies the given length from the stream's current position, or everything up to its
 * end when the length is -1, into the target and then closes the target, as the chunked remote
 * answer does. Disposing the proxy closes the source stream.
 */
using System;
using System.IO;
using System.Threading;
using SharedClasses;
using SharedClasses.Defines;

namespace BaseServer.Core.TL.Helper
{
    public class TLDownloadStreamProxy : TLDownloadResponseBase
    {
        private const int BufferSize = 64 * 1024;

        private Stream content;
        private readonly long length;
        private bool disposed;

        public TLDownloadStreamProxy(Stream content, string filename, long length)
        {
            this.content = content;
            this.length = length;
            Filename = filename;
            Filesize = length;
            Result = content != null ? TLAPIResult.OK : TLAPIResult.Failed;
        }

        public override bool DownloadTo(Stream targetStream)
        {
            return DownloadTo(targetStream, CancellationToken.None);
        }

        public override bool DownloadTo(Stream targetStream, CancellationToken cancellationToken)
        {
            var source = content;
            if (source == null || targetStream == null || disposed)
            {
                return false;
            }
            try
            {
                byte[] buffer = new byte[BufferSize];
                long copied = 0;
                while (length < 0 || copied < length)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return false;
                    }
                    int toRead = length < 0 ? BufferSize : (int)Math.Min(BufferSize, length - copied);
                    int read = source.Read(buffer, 0, toRead);
                    if (read <= 0)
                    {
                        break;
                    }
                    targetStream.Write(buffer, 0, read);
                    copied += read;
                }
                targetStream.Flush();
                targetStream.Close();
                if (length >= 0 && copied < length)
                {
                    Logging.LogError("Download incomplete: the content ended after {0} of {1} bytes.", copied, length);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                if (!(ex is IOException || ex is ObjectDisposedException))
                {
                    throw;
                }
                Logging.LogError("Download failed: {0}", ex.Message);
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
                if (disposing && content != null)
                {
                    content.Dispose();
                    content = null;
                }
            }
        }
    }
}
