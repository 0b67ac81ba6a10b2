/*
 * Turns the storage node in FileSource into an address a player can open. Setting FileSource
 * raises PropertyChanged. For a node that is not a physical file, it also replaces any running
 * partial-content HTTP server with one built from the node and the session's browser token and
 * local instance. Url reads that state and gives a file URL for a physical node, otherwise the
 * server's URL, otherwise an empty string. Dispose stops the server once and clears FileSource.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Mobile.Interfaces;

namespace Mobile.Helper
{
    internal class FolderFileNode2StreamableUrl : INotifyPropertyChanged, IDisposable
    {
        private bool disposed;
        private BaseServer.Core.SAL.IStorageNode _fileSource;

        private BaseServer.Core.TL.Helper.FolderFileNodeToPartialContentHttp tcpServer;

        private readonly ISession session;

        internal FolderFileNode2StreamableUrl(ISession session)
        {
            this.session = session;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // The flag is set first so that a second Dispose call does nothing, and clearing
                // FileSource below still raises PropertyChanged.
                disposed = true;
                if (disposing)
                {
                    if (tcpServer != null)
                    {
                        tcpServer.Dispose();
                        tcpServer = null;
                    }
                }

                FileSource = null;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public BaseServer.Core.SAL.IStorageNode FileSource
        {
            get { return _fileSource; }
            set
            {
                // Assigning the same node again does nothing: no new server is created and no
                // notification is sent.
                if (value != _fileSource)
                {
                    _fileSource = value;
                    if (null != value)
                    {
                        var physicalFile = FileSource as BaseServer.Core.SAL.IPhysicalFileNode;
                        if (null == physicalFile)
                        {
                            // At most one server is kept, and the previous one is disposed before
                            // its replacement is built.
                            if (null != tcpServer)
                            {
                                tcpServer.Dispose();
                                tcpServer = null;
                            }
                            tcpServer = new BaseServer.Core.TL.Helper.FolderFileNodeToPartialContentHttp(value.ToFolderFileNode(), session.BrowserInstanceToken, session.LocalInstance);
                        }
                    }
                    NotifyPropertyChanged("FileSource");
                }
            }
        }

        public string Url
        {
            get
            {
                var physicalFile = FileSource as BaseServer.Core.SAL.IPhysicalFileNode;
                if (null != physicalFile)
                {
                    var realPath = physicalFile.RealPath;

                    if (!realPath.StartsWith("/", StringComparison.Ordinal))
                    {
                        realPath = "/" + realPath;
                    }
                    return "file://" + realPath;
                }
                else
                {
                    if (null != tcpServer)
                    {
                        return tcpServer.Url;
                    }
                }
                // This is returned when there is neither a physical file nor a server, as after
                // Dispose.
                return string.Empty;
            }
        }
    }
}
