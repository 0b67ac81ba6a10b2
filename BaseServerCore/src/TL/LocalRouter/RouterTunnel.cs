/*
 * One TCP connection tunnelled through a router connection (ClientEndpoint), known to both by its
 * tunnel connection id. For a tunnel this instance opens, it is the socket of a TCPTL: Send goes
 * to the router as tunnel data and the data the router delivers goes to the receiver. For a tunnel
 * a peer opens to this instance, it is bridged to a local connection to our own TLServer: it
 * observes that connection and forwards in both directions. Closing either end closes the other.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Threading;
using BaseServer.Core.TL.Tcp;

namespace BaseServer.Core.TL.LocalRouter
{
    internal class RouterTunnel : IAbstractSocket, IAbstractSocketObserver
    {
        private readonly IClientEndpoint endpoint;
        private IAbstractSocketObserver receiver;
        private IAbstractSocket localPeer;
        private readonly ManualResetEventSlim openAnswered = new ManualResetEventSlim(false);
        private volatile bool opened;
        private volatile bool closed;

        internal RouterTunnel(IClientEndpoint endpoint, uint tunnelConnectionId, IAbstractSocketObserver receiver)
        {
            this.endpoint = endpoint;
            TunnelConnectionId = tunnelConnectionId;
            this.receiver = receiver;
        }

        internal uint TunnelConnectionId { get; private set; }

        public bool Connected
        {
            get { return opened && !closed; }
        }

        public void Send(byte[] data)
        {
            if (data != null)
            {
                SendToRouter(data, data.Length);
            }
        }

        public void Send(ulong data)
        {
            var bytes = new byte[sizeof(ulong)];
            BinaryPrimitives.WriteUInt64LittleEndian(bytes, data);
            SendToRouter(bytes, bytes.Length);
        }

        private void SendToRouter(byte[] data, int length)
        {
            if (!Connected || !endpoint.SendTLDataMsg(TunnelConnectionId, data, length))
            {
                throw new IOException("Tunnel " + TunnelConnectionId + " is closed.");
            }
        }

        /// <summary>
        /// Bridges a tunnel opened by a peer to a local connection.
        /// </summary>
        internal void AttachLocalPeer(IAbstractSocket localConnection)
        {
            localPeer = localConnection;
            opened = true;
            openAnswered.Set();
        }

        /// <summary>
        /// The router's answer to our request to open this tunnel.
        /// </summary>
        internal void OpenAnswered(bool success)
        {
            opened = success;
            openAnswered.Set();
        }

        internal bool WaitUntilOpened(int timeoutMs)
        {
            return openAnswered.Wait(timeoutMs) && opened;
        }

        /// <summary>
        /// Data the router delivers for this tunnel.
        /// </summary>
        internal void Deliver(byte[] data, int length)
        {
            if (closed)
            {
                return;
            }
            var peer = localPeer;
            if (peer != null)
            {
                byte[] copy = new byte[length];
                Buffer.BlockCopy(data, 0, copy, 0, length);
                peer.Send(copy);
            }
            else if (receiver != null)
            {
                receiver.DataReceived(data, length);
            }
        }

        /// <summary>
        /// The router closed the tunnel, or the router connection is gone.
        /// </summary>
        internal void ClosedByRouter(string reason)
        {
            if (closed)
            {
                return;
            }
            closed = true;
            openAnswered.Set();
            var peer = localPeer;
            localPeer = null;
            if (peer != null)
            {
                peer.Dispose();
            }
            var currentReceiver = receiver;
            receiver = null;
            if (currentReceiver != null)
            {
                currentReceiver.OnDisconnect(reason);
            }
        }

        #region IAbstractSocketObserver of the local connection of a bridged tunnel

        public void DataReceived(byte[] data, int length)
        {
            if (!closed)
            {
                endpoint.SendTLDataMsg(TunnelConnectionId, data, length);
            }
        }

        public void OnDisconnect(string reason)
        {
            localPeer = null;
            Dispose();
        }

        #endregion

        public void Dispose()
        {
            if (!closed)
            {
                closed = true;
                openAnswered.Set();
                endpoint.SendTCPConnectionClosedMsg(TunnelConnectionId);
                var peer = localPeer;
                localPeer = null;
                if (peer != null)
                {
                    peer.Dispose();
                }
                receiver = null;
            }
        }
    }
}
