/*
 * This instance's connection to one router, a relay for instances that cannot reach each other
 * directly. The connection carries frames of: 1 byte type, 4 bytes tunnel connection id, 4 bytes
 * payload length, payload (little endian). After connecting the instance logs in with its id and
 * secret. It can then open tunnels to other instances connected to the router (ids chosen here,
 * below 2^31), and the router can open tunnels to this instance (ids chosen by the router, from
 * 2^31), which are bridged to our own TLServer. Tunnel data and tunnel closes flow both ways; the
 * router also pushes BaseSystemNotifications. When the connection drops, all its tunnels close.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BaseServer.Core.TL.Tcp;
using BaseServer.TransportObjects;
using SharedClasses;

namespace BaseServer.Core.TL.LocalRouter
{
    /// <summary>
    /// As IAbstractSocketObserver it receives the bytes and the disconnect of the router
    /// connection; as IClientEndpoint it supplies the frame senders for tunnel data and tunnel
    /// closes.
    /// </summary>
    internal class ClientEndpoint : IClientEndpoint, IAbstractSocketObserver, IDisposable
    {
        /// <summary>
        /// Frame type codes in the first header byte. TunnelOpened, TunnelData and TunnelClosed are
        /// both sent and received, Login and OpenTunnel are only sent, and PushNotification and
        /// IncomingTunnel are only received.
        /// </summary>
        private const byte LoginMsg = 1;
        private const byte OpenTunnelMsg = 2;
        private const byte TunnelOpenedMsg = 3;
        private const byte TunnelDataMsg = 4;
        private const byte TunnelClosedMsg = 5;
        private const byte PushNotificationMsg = 6;
        private const byte IncomingTunnelMsg = 7;

        /// <summary>
        /// 9 header bytes are 1 type byte, 4 bytes of tunnel id and 4 bytes of payload length; the
        /// timeouts are in milliseconds, the first for the router and the second for bridging to
        /// the local TLServer.
        /// </summary>
        private const int FrameHeaderLength = 9;
        private const int ConnectTimeout = 10000;
        private const int LocalConnectTimeout = 5000;

        private readonly Action<BaseSystemNotification> pushNotificationHandler;
        /// <summary>
        /// Holds outgoing tunnels and accepted incoming tunnels under one id space, which is why
        /// local ids stay below 2^31.
        /// </summary>
        private readonly ConcurrentDictionary<uint, RouterTunnel> tunnels = new ConcurrentDictionary<uint, RouterTunnel>();
        private readonly object receiveLock = new object();
        /// <summary>
        /// Holds received bytes that do not yet form a whole frame, between DataReceived calls; it
        /// is null after Dispose, and receiveLock guards it.
        /// </summary>
        private MemoryStream receiveBuffer = new MemoryStream();
        private OutgoingTcpConnection connection;
        private int lastTunnelConnectionId;
        /// <summary>
        /// Volatile so that Connected and SendFrame on other threads see a Dispose at once.
        /// </summary>
        private volatile bool disposed;

        /// <summary>
        /// Private: endpoints are created only by Connect, which attaches the connection.
        /// </summary>
        private ClientEndpoint(string routerHost, Action<BaseSystemNotification> pushNotificationHandler)
        {
            RouterHost = routerHost;
            this.pushNotificationHandler = pushNotificationHandler;
        }

        internal string RouterHost { get; private set; }

        internal bool Connected
        {
            get { return !disposed && connection != null && connection.Connected; }
        }

        /// <summary>
        /// Connects to the router at routerHost ("host" or "host:port"; without a port the TL port
        /// is used) and logs in. Throws when the router cannot be reached.
        /// </summary>
        internal static ClientEndpoint Connect(string routerHost, Guid instanceId, string instanceSecret,
            Action<BaseSystemNotification> pushNotificationHandler)
        {
            Uri uri;
            if (!Uri.TryCreate("tcp://" + routerHost, UriKind.Absolute, out uri))
            {
                throw new ArgumentException("Not a router host: " + routerHost);
            }
            int port = uri.Port > 0 ? uri.Port : TLServer.DefaultPort;
            // Only IPv4 addresses are considered and the first one DNS returns is used.
            var address = Dns.GetHostAddresses(uri.DnsSafeHost).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            if (address == null)
            {
                throw new SocketException((int)SocketError.HostNotFound);
            }

            // The endpoint exists before the connection because it is the observer that receives
            // the router's data.
            var endpoint = new ClientEndpoint(routerHost, pushNotificationHandler);
            var outgoing = new OutgoingTcpConnection(address, port, endpoint);
            if (!outgoing.ConnectToPeer(ConnectTimeout))
            {
                outgoing.Dispose();
                throw new SocketException((int)SocketError.TimedOut);
            }
            // Assigned before BeginReceive so that SendFrame can answer frames arriving at once,
            // such as an IncomingTunnel request.
            endpoint.connection = outgoing;
            outgoing.BeginReceive();

            // Login payload is the 16 bytes of Guid.ToByteArray followed by the UTF-8 secret, sent
            // with tunnel id 0; e.g. secret "abc" gives 19 payload bytes and a 28-byte frame. Only
            // the send is checked, no answer is awaited.
            byte[] secret = Encoding.UTF8.GetBytes(instanceSecret ?? string.Empty);
            byte[] login = new byte[16 + secret.Length];
            Buffer.BlockCopy(instanceId.ToByteArray(), 0, login, 0, 16);
            Buffer.BlockCopy(secret, 0, login, 16, secret.Length);
            if (!endpoint.SendFrame(LoginMsg, 0, login, login.Length))
            {
                endpoint.Dispose();
                throw new SocketException((int)SocketError.ConnectionReset);
            }
            Logging.LogInfo("Connected to router {0}.", routerHost);
            return endpoint;
        }

        /// <summary>
        /// Asks the router for a tunnel to the given instance. Returns the tunnel's socket, whose
        /// data goes to receiver, or null if the router did not open it within timeoutMs.
        /// </summary>
        internal IAbstractSocket OpenTunnelToInstance(Guid instanceId, int timeoutMs, IAbstractSocketObserver receiver)
        {
            // Masking to 31 bits keeps locally chosen ids below 2^31, apart from the router-chosen
            // incoming ids; e.g. a counter of 5 gives id 5.
            uint id = (uint)(Interlocked.Increment(ref lastTunnelConnectionId) & 0x7FFFFFFF);
            var tunnel = new RouterTunnel(this, id, receiver);
            // Registered before the request is sent so that a quick TunnelOpened answer already
            // finds the tunnel.
            tunnels[id] = tunnel;
            byte[] target = instanceId.ToByteArray();
            // The payload is the 16-byte target id; HandleFrame passes the router's answer to
            // OpenAnswered, and the tunnel is returned only when the send succeeds and
            // WaitUntilOpened reports success within timeoutMs.
            if (SendFrame(OpenTunnelMsg, id, target, target.Length) && tunnel.WaitUntilOpened(timeoutMs))
            {
                return tunnel;
            }
            Logging.LogInfo("Router {0} did not open a tunnel to {1}.", RouterHost, instanceId);
            // Unregistered before disposal, so later data frames for this id are answered with
            // TunnelClosed.
            RouterTunnel removed;
            tunnels.TryRemove(id, out removed);
            tunnel.Dispose();
            return null;
        }

        #region IClientEndpoint

        public bool SendTLDataMsg(uint tunnelConnectionId, byte[] data, int length)
        {
            return SendFrame(TunnelDataMsg, tunnelConnectionId, data, length);
        }

        /// <summary>
        /// Removing the tunnel first means data the router still sends for this id is answered with
        /// a close instead of being delivered.
        /// </summary>
        public bool SendTCPConnectionClosedMsg(uint tunnelConnectionId)
        {
            RouterTunnel removed;
            tunnels.TryRemove(tunnelConnectionId, out removed);
            return SendFrame(TunnelClosedMsg, tunnelConnectionId, null, 0);
        }

        #endregion

        private bool SendFrame(byte type, uint tunnelConnectionId, byte[] payload, int length)
        {
            // Read once into a local so a concurrent Dispose cannot null it between the check and
            // Send.
            var currentConnection = connection;
            if (disposed || currentConnection == null)
            {
                return false;
            }
            // Header and payload go out in one Send; e.g. type 4, id 7 and 3 payload bytes give 12
            // bytes: 04, 07 00 00 00, 03 00 00 00, then the payload.
            byte[] frame = new byte[FrameHeaderLength + length];
            frame[0] = type;
            BinaryPrimitives.WriteUInt32LittleEndian(new Span<byte>(frame, 1, 4), tunnelConnectionId);
            BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(frame, 5, 4), length);
            // Close frames pass a null payload with length 0, so nothing is copied.
            if (length > 0)
            {
                Buffer.BlockCopy(payload, 0, frame, FrameHeaderLength, length);
            }
            return currentConnection.Send(frame, 0, frame.Length);
        }

        #region IAbstractSocketObserver of the router connection

        public void DataReceived(byte[] data, int length)
        {
            // Data can arrive split or merged at any point, so it is appended at the end and
            // parsing restarts from the beginning.
            lock (receiveLock)
            {
                if (receiveBuffer == null)
                {
                    return;
                }
                receiveBuffer.Seek(0, SeekOrigin.End);
                receiveBuffer.Write(data, 0, length);
                receiveBuffer.Seek(0, SeekOrigin.Begin);

                // BinaryReader reads little endian, matching the header SendFrame writes.
                var reader = new BinaryReader(receiveBuffer);
                while (receiveBuffer.Length - receiveBuffer.Position >= FrameHeaderLength)
                {
                    long frameStart = receiveBuffer.Position;
                    byte type = reader.ReadByte();
                    uint tunnelConnectionId = reader.ReadUInt32();
                    int payloadLength = reader.ReadInt32();
                    // Incomplete payload: rewind to the frame start so the whole frame is parsed
                    // again next time; e.g. a header announcing 100 bytes with 40 present waits
                    // for more.
                    if (receiveBuffer.Length - receiveBuffer.Position < payloadLength)
                    {
                        receiveBuffer.Position = frameStart;
                        break;
                    }
                    byte[] payload = reader.ReadBytes(payloadLength);
                    // Frames are handled in order under receiveLock, so a slow frame such as an
                    // incoming tunnel bridge holds up those after it.
                    HandleFrame(type, tunnelConnectionId, payload);
                }

                // keep only the incomplete rest
                byte[] rest = new byte[receiveBuffer.Length - receiveBuffer.Position];
                // The unparsed tail is copied out before truncating so the buffer restarts at
                // zero; e.g. 30 bytes held and 21 parsed leaves 9.
                receiveBuffer.Read(rest, 0, rest.Length);
                receiveBuffer.SetLength(0);
                receiveBuffer.Write(rest, 0, rest.Length);
            }
        }

        public void OnDisconnect(string reason)
        {
            Logging.LogWarning("Connection to router {0} lost: {1}.", RouterHost, reason);
            // Only the tunnels are closed here; the endpoint itself is not disposed.
            CloseTunnels("router connection lost");
        }

        #endregion

        private void HandleFrame(byte type, uint tunnelConnectionId, byte[] payload)
        {
            RouterTunnel tunnel;
            switch (type)
            {
                case TunnelOpenedMsg:
                    if (tunnels.TryGetValue(tunnelConnectionId, out tunnel))
                    {
                        // A first payload byte of 1 means opened; an empty payload or any other
                        // value means refused.
                        tunnel.OpenAnswered(payload.Length > 0 && payload[0] == 1);
                    }
                    break;
                case TunnelDataMsg:
                    if (tunnels.TryGetValue(tunnelConnectionId, out tunnel))
                    {
                        tunnel.Deliver(payload, payload.Length);
                    }
                    else
                    {
                        // Data for an unknown id is answered with a close so the router can drop
                        // its side of the tunnel.
                        SendFrame(TunnelClosedMsg, tunnelConnectionId, null, 0);
                    }
                    break;
                case TunnelClosedMsg:
                    // TryRemove makes ClosedByRouter run once per tunnel even when CloseTunnels
                    // runs at the same time.
                    if (tunnels.TryRemove(tunnelConnectionId, out tunnel))
                    {
                        tunnel.ClosedByRouter("tunnel closed by router");
                    }
                    break;
                case IncomingTunnelMsg:
                    AcceptIncomingTunnel(tunnelConnectionId, payload);
                    break;
                case PushNotificationMsg:
                    // A payload that deserializes to null, or no handler, drops the notification.
                    var notification = BinarySerialization.Deserialize<BaseSystemNotification>(payload);
                    if (notification != null && pushNotificationHandler != null)
                    {
                        pushNotificationHandler(notification);
                    }
                    break;
                default:
                    Logging.LogWarning("Router {0} sent an unknown frame type {1}.", RouterHost, type);
                    break;
            }
        }

        /// <summary>
        /// A peer opened a tunnel to this instance: bridge it to our TLServer, which handles it
        /// like any incoming TL connection.
        /// </summary>
        private void AcceptIncomingTunnel(uint tunnelConnectionId, byte[] payload)
        {
            // The first 16 bytes name the calling instance, used only for logging; a shorter
            // payload logs Guid.Empty.
            Guid from = payload.Length >= 16 ? new Guid(payload.Take(16).ToArray()) : Guid.Empty;
            var tunnel = new RouterTunnel(this, tunnelConnectionId, null);
            IPAddress listenAddress = TLServer.ListenAddress;
            // Any is not an address one can connect to, so a server listening on all IPv4
            // addresses is reached via loopback.
            if (listenAddress.Equals(IPAddress.Any))
            {
                listenAddress = IPAddress.Loopback;
            }
            var local = new OutgoingTcpConnection(listenAddress, TLServer.ListenPort, tunnel);
            bool accepted = local.ConnectToPeer(LocalConnectTimeout);
            if (accepted)
            {
                // Attached and registered before BeginReceive so the local server's replies can be
                // forwarded from the first byte; a failed bridge is never registered.
                tunnel.AttachLocalPeer(local);
                tunnels[tunnelConnectionId] = tunnel;
                local.BeginReceive();
                Logging.LogInfo("Router {0} opened tunnel {1} from instance {2}.", RouterHost, tunnelConnectionId, from);
            }
            else
            {
                Logging.LogError("Could not bridge tunnel {0} from instance {1} to the local TL server.", tunnelConnectionId, from);
                local.Dispose();
            }
            // The one-byte answer, 1 accepted or 0 refused, uses the form OpenAnswered reads on
            // the other side.
            SendFrame(TunnelOpenedMsg, tunnelConnectionId, new[] { accepted ? (byte)1 : (byte)0 }, 1);
        }

        private void CloseTunnels(string reason)
        {
            // Iterates a snapshot of the ids; TryRemove keeps a tunnel removed elsewhere meanwhile
            // from being closed twice.
            foreach (var id in tunnels.Keys.ToArray())
            {
                RouterTunnel tunnel;
                if (tunnels.TryRemove(id, out tunnel))
                {
                    tunnel.ClosedByRouter(reason);
                }
            }
        }

        public void Dispose()
        {
            if (!disposed)
            {
                // Set first so SendFrame refuses new frames; tunnels close before the connection,
                // and the buffer is freed under receiveLock so a running DataReceived finishes
                // first.
                disposed = true;
                CloseTunnels("router connection closed");
                var currentConnection = connection;
                connection = null;
                if (currentConnection != null)
                {
                    currentConnection.Dispose();
                }
                lock (receiveLock)
                {
                    if (receiveBuffer != null)
                    {
                        receiveBuffer.Dispose();
                        receiveBuffer = null;
                    }
                }
            }
        }
    }
}
