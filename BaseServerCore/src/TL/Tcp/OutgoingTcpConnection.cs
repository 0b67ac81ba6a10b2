/*
 * Opens a new IPv4 TCP connection to a given peer and port, then starts receiving through the base
 * connection logic, which reports to the given observer.
 */
using System;
using System.Net;
using System.Net.Sockets;
using SharedClasses;

namespace BaseServer.Core.TL.Tcp
{
    /// <summary>
    /// An outgoing tcp connection
    /// </summary>
    sealed class OutgoingTcpConnection : TcpConnectionBase, IAbstractSocket, IDisposable
    {
        private readonly IPAddress peer;
        private readonly int port;

        /// <summary>
        /// Create new outgoing connection based on a new socket
        /// </summary>
        internal OutgoingTcpConnection(IPAddress peer, int port, IAbstractSocketObserver receiver)
            : base(new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp), receiver)
        {
            this.peer = peer;
            this.port = port;
        }

        public bool ConnectToPeer(int timeout)
        {
            try
            {
                IAsyncResult result = tcpConnection.BeginConnect(peer, port, null, null);
                // Waits on BeginConnect with a timeout in milliseconds; on timeout the socket is
                // closed, which abandons the pending connect.
                bool success = result.AsyncWaitHandle.WaitOne(timeout);
                if (!success)
                {
                    tcpConnection.Close();
                    return false;
                }

                tcpConnection.EndConnect(result);
                return true;
            }
            catch (ObjectDisposedException)
            {
                /// Connection has been disposed
            }
            catch (Exception ex)
            {
                // Any other failure is logged, and the socket is closed, disposed and cleared from
                // the field.
                Logging.LogInfo("Connection to {0}:{1} failed: {2}.", peer, port, ex.Message);
                tcpConnection.Close();
                tcpConnection.Dispose();
                tcpConnection = null;
            }
            return false;
        }

        public bool Start()
        {
            // Connects only when not already connected, waiting up to 90000 ms (90 s); receiving
            // begins only after a successful connect.
            if (!Connected && !ConnectToPeer(90000))
            {
                return false;
            }
            BeginReceive();
            return true;
        }
    }
}
