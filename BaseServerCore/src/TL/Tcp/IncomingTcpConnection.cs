/*
 * Wraps an already accepted socket so the base connection logic can start receiving on it and
 * report to the given observer.
 */
using System;
using System.Net.Sockets;

namespace BaseServer.Core.TL.Tcp
{
    /// <summary>
    /// An incoming tcp connection (already accepted)
    /// </summary>
    sealed class IncomingTcpConnection : TcpConnectionBase, IDisposable, IAbstractSocket
    {
        internal IncomingTcpConnection(Socket tcpConnection, IAbstractSocketObserver receiver)
            : base(tcpConnection, receiver)
        { }

        public bool Start()
        {
            BeginReceive();
            return true;
        }
    }
}
