/*
 * The instance's TL listener. It listens on the address of the setting TL_LISTEN_ADDRESS (any
 * address when unset) and the port of the setting TL_PORT (4142 when unset, the port peers dial
 * in InstanceLocalNetworkReachability). Every accepted socket is wrapped in an
 * IncomingTcpConnection whose first receiver is a TLSelectInstanceRequestHandler; that handler
 * hands the connection on to the instance's RemoteTLAPIManager once the peer has selected us.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BaseServer.Core.TL.Tcp;
using SharedClasses;

namespace BaseServer.Core.TL
{
    internal class TLServer : IDisposable
    {
        internal const int DefaultPort = 4142;

        private readonly Instance instance;
        private TcpListener listener;
        private volatile bool disposed;

        internal TLServer(Instance instance)
        {
            this.instance = instance;
        }

        /// <summary>
        /// The address from the setting TL_LISTEN_ADDRESS, or any address.
        /// </summary>
        internal static IPAddress ListenAddress
        {
            get { return IPAddress.Parse(Environment.GetEnvironmentVariable("TL_LISTEN_ADDRESS") ?? IPAddress.Any.ToString()); }
        }

        /// <summary>
        /// The port from the setting TL_PORT, or 4142.
        /// </summary>
        internal static int ListenPort
        {
            get { return int.Parse(Environment.GetEnvironmentVariable("TL_PORT") ?? DefaultPort.ToString()); }
        }

        public void Start()
        {
            if (disposed || listener != null)
            {
                return;
            }
            var endPoint = new IPEndPoint(ListenAddress, ListenPort);
            try
            {
                listener = new TcpListener(endPoint);
                listener.Start();
            }
            catch (SocketException ex)
            {
                Logging.LogError("TLServer could not listen on {0}: {1}", endPoint, ex.Message);
                listener = null;
                return;
            }

            var acceptThread = new Thread(AcceptLoop);
            acceptThread.IsBackground = true;
            acceptThread.Name = "TLServer accept";
            acceptThread.Start(listener);
        }

        private void AcceptLoop(object state)
        {
            var tcpListener = (TcpListener)state;
            while (!disposed)
            {
                Socket socket;
                try
                {
                    socket = tcpListener.AcceptSocket();
                }
                catch (Exception ex)
                {
                    if (!(ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException))
                    {
                        throw;
                    }
                    if (!disposed)
                    {
                        Logging.LogError("TLServer stopped accepting connections: {0}", ex.Message);
                    }
                    return;
                }
                try
                {
                    Logging.LogDebug("TLServer accepted a connection from {0}.", socket.RemoteEndPoint);
                    var handler = new TLSelectInstanceRequestHandler(instance);
                    var connection = new IncomingTcpConnection(socket, handler);
                    handler.AsyncConnection = connection;
                    connection.Start();
                }
                catch (Exception ex)
                {
                    Logging.LogError("TLServer could not take the connection: {0}", ex);
                    socket.Close();
                }
            }
        }

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                if (listener != null)
                {
                    listener.Stop();
                    listener = null;
                }
            }
        }
    }
}
