/*
 * Makes one FolderFileNode that has no local file (for example a file on another device)
 * streamable by a player: a small HTTP server on a free loopback port. Every connection a client
 * opens is served by a TcpStreamingConnection, which answers GET and HEAD with ranges by reading
 * the node through the instance with the given token. Url is the address to open; Dispose stops
 * the listener and closes all connections.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BaseServer.TransportObjects.FilesFolders;
using SharedClasses;
using SharedClasses.Authentication;

namespace BaseServer.Core.TL.Helper
{
    public class FolderFileNodeToPartialContentHttp : IDisposable
    {
        private readonly FolderFileNode node;
        private readonly BaseAuthenticationToken token;
        private readonly Instance localInstance;
        private readonly TcpListener listener;
        private readonly List<TcpStreamingConnection> connections = new List<TcpStreamingConnection>();
        private readonly object connectionsLock = new object();
        private volatile bool disposed;

        public FolderFileNodeToPartialContentHttp(FolderFileNode node, BaseAuthenticationToken token, Instance localInstance)
        {
            this.node = node;
            this.token = token;
            this.localInstance = localInstance;

            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var endPoint = (IPEndPoint)listener.LocalEndpoint;
            string name = node != null && !string.IsNullOrEmpty(node.Title) ? Uri.EscapeDataString(node.Title) : string.Empty;
            Url = string.Format("http://{0}:{1}/{2}", endPoint.Address, endPoint.Port, name);

            var acceptThread = new Thread(AcceptLoop);
            acceptThread.IsBackground = true;
            acceptThread.Name = "Partial content HTTP";
            acceptThread.Start();
        }

        public string Url { get; private set; }

        private void AcceptLoop()
        {
            while (!disposed)
            {
                Socket socket;
                try
                {
                    socket = listener.AcceptSocket();
                }
                catch (Exception ex)
                {
                    if (!(ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException))
                    {
                        throw;
                    }
                    if (!disposed)
                    {
                        Logging.LogError("Partial content HTTP server for {0} stopped: {1}", Url, ex.Message);
                    }
                    return;
                }
                lock (connectionsLock)
                {
                    if (disposed)
                    {
                        socket.Close();
                        return;
                    }
                    connections.Add(new TcpStreamingConnection(socket, node, token, localInstance));
                }
            }
        }

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                listener.Stop();
                lock (connectionsLock)
                {
                    foreach (var connection in connections)
                    {
                        // its Close, and so Dispose(), does nothing (downloads close their target);
                        // OnDisconnect releases the socket
                        connection.OnDisconnect("server stopped");
                    }
                    connections.Clear();
                }
            }
        }
    }
}
