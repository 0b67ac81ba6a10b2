/*
 * Writes a download into a target stream, with an optional CancellationToken. Each call returns a
 * bool, the TLAPIResult is exposed as Result, and instances are disposable.
 */
using System;
using System.IO;
using System.Threading;

namespace BaseServer.Core.TL.Helper
{
    public interface ITLDownloadStreamWriter : IDisposable
    {
        SharedClasses.Defines.TLAPIResult Result { get; }

        bool DownloadTo(Stream targetStream);

        bool DownloadTo(Stream targetStream, CancellationToken cancellationToken);
    }
}
