/*
 * Base of the answers to a download request served by this instance (Instance.Download,
 * StorageNode.Download): the result, the file name and size to announce, and the content as a
 * stream (GetContent). Subclasses decide where the content comes from and what Dispose frees.
 */
using System;
using System.IO;
using BaseServer.TransportObjects.Operations;
using SharedClasses.Defines;

namespace BaseServer.Core.TL.Helper
{
    public abstract class TLDownloadResponse : TLAPIResponse, IDisposable
    {
        protected TLDownloadResponse(TLAPIResult result)
            : base(result)
        {
        }

        public string Filename { get; set; }

        public long Filesize { get; set; }

        public abstract Stream GetContent();

        protected abstract void Dispose(bool disposing);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
