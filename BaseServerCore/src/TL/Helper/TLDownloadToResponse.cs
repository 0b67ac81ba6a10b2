/*
 * A stream that a peer sends in answer to a TL request (BrowserDownloadTo, BrowserReadFile,
 * BrowserSquareIconToStream, PhotosScaledImageToStream). IncomingStreamResponseHandler creates it
 * from the StreamInfo message and feeds the chunks that follow into its ChunkedStreamWriter, which
 * keeps them until DownloadTo names the target stream. DownloadTo then waits until the announced
 * length has been written (the writer closes the target at that point) and returns whether the
 * whole stream arrived with a matching checksum. It gives up when no byte arrives for 90 s, the
 * TL's request timeout, or when the token is cancelled.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using SharedClasses;
using SharedClasses.Defines;

namespace BaseServer.Core.TL.Helper
{
    public class TLDownloadToResponse : TLDownloadResponseBase
    {
        private const int IdleTimeout = 90000;

        private readonly bool computeHash;
        private bool disposed;

        /// <summary>
        /// An answer without content; the creator sets the Result.
        /// </summary>
        public TLDownloadToResponse()
        {
        }

        internal TLDownloadToResponse(bool computeHash)
        {
            this.computeHash = computeHash;
            ChunkedStreamWriter = new ChunkedStreamWriter(computeHash);
            Result = TLAPIResult.OK;
        }

        internal ChunkedStreamWriter ChunkedStreamWriter { get; private set; }

        public override bool DownloadTo(Stream targetStream)
        {
            return DownloadTo(targetStream, CancellationToken.None);
        }

        public override bool DownloadTo(Stream targetStream, CancellationToken cancellationToken)
        {
            var writer = ChunkedStreamWriter;
            if (Result != TLAPIResult.OK || writer == null || targetStream == null || disposed)
            {
                return false;
            }
            var completeHandle = writer.WaitTillCompleteHandle;
            try
            {
                writer.CancellationToken = cancellationToken;
                writer.SetOutputStream(targetStream);

                long lastWritten = -1;
                var idle = Stopwatch.StartNew();
                while (!completeHandle.Wait(1000))
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return false;
                    }
                    long written = writer.TotalBytesWrittenToStream;
                    if (written != lastWritten)
                    {
                        lastWritten = written;
                        idle.Restart();
                    }
                    else if (idle.ElapsedMilliseconds > IdleTimeout)
                    {
                        Logging.LogError("Download stopped: no data for {0} ms after {1} bytes.", IdleTimeout, written);
                        return false;
                    }
                }
            }
            catch (EndOfStreamException ex)
            {
                Logging.LogError("Download could not be written to its target: {0}", ex.Message);
                return false;
            }
            catch (ObjectDisposedException)
            {
                // disposed while waiting
                return false;
            }
            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }
            if (writer.ExpectedLength < 0 || writer.TotalBytesWrittenToStream != writer.ExpectedLength)
            {
                Logging.LogError("Download incomplete: {0} of {1} bytes.", writer.TotalBytesWrittenToStream, writer.ExpectedLength);
                return false;
            }
            if (computeHash && writer.ExpectedHash.HasValue && writer.ExpectedHash.Value != writer.ContentHash)
            {
                Logging.LogError("Download corrupt: checksums do not match.");
                return false;
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
                if (disposing && ChunkedStreamWriter != null)
                {
                    ChunkedStreamWriter.Dispose();
                    ChunkedStreamWriter = null;
                }
            }
        }
    }
}
