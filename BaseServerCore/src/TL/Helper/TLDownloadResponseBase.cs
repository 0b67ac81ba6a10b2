/*
 * Abstract base for TL API responses that stream a downloaded file into a caller-supplied stream,
 * with or without cancellation. Subclasses supply the download and the cleanup. Dispose calls the
 * abstract Dispose(true) and suppresses finalization.
 */
using BaseServer.TransportObjects.Operations;
using SharedClasses;
using System;
using System.IO;
using System.Threading;

namespace BaseServer.Core.TL.Helper
{
    public abstract class TLDownloadResponseBase : TLAPIResponse, ITLDownloadStreamWriter, IDisposable
    {
        private string filename;

        /// <summary>
        /// Exposes the inherited Result through ITLDownloadStreamWriter.
        /// </summary>
        SharedClasses.Defines.TLAPIResult ITLDownloadStreamWriter.Result => base.Result;

        public string Filename { set => filename = value; }
        public virtual long Filesize { get; set; }

        protected abstract void Dispose(bool disposing);

        public abstract bool DownloadTo(Stream targetStream);

        public abstract bool DownloadTo(Stream targetStream, CancellationToken cancellationToken);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
