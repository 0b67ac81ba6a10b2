/*
 * State of one upload that a peer streams to this instance (BrowserUpload): the temporary file
 * the chunks are written to, the path the file gets once complete, and the running Adler32 of
 * the received bytes, which starts at 1 like the sender's. Dispose closes the temporary file and
 * deletes it if it was not moved to its target, so an aborted upload leaves nothing behind.
 */
using System;
using System.IO;
using SharedClasses;

namespace BaseServer.Core.TL
{
    internal class IncomingUploadRequestState : IDisposable
    {
        private readonly string tempFilePath;
        private bool disposed;

        internal IncomingUploadRequestState(string realTargetPath, FileStream tempFileStream)
        {
            RealTargetPath = realTargetPath;
            TempFileStream = tempFileStream;
            tempFilePath = tempFileStream.Name;
            Adler32Checksum = 1;
        }

        internal FileStream TempFileStream { get; private set; }

        internal string RealTargetPath { get; private set; }

        internal int Adler32Checksum { get; set; }

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                if (TempFileStream != null)
                {
                    TempFileStream.Dispose();
                    TempFileStream = null;
                }
                try
                {
                    if (File.Exists(tempFilePath))
                    {
                        File.Delete(tempFilePath);
                    }
                }
                catch (Exception ex)
                {
                    if (!(ex is IOException || ex is UnauthorizedAccessException))
                    {
                        throw;
                    }
                    Logging.LogError("Could not delete temporary upload file {0}: {1}", tempFilePath, ex.Message);
                }
            }
        }
    }
}
