// Stand-in for the router: a TCP server on 127.0.0.1 that relays between instances which cannot
// reach each other directly. It speaks the frames of the app's ClientEndpoint (1 byte type, 4 bytes
// tunnel id, 4 bytes payload length, payload; little endian). A login names the connection's
// instance; its secret is not checked. A tunnel request is paired with the target instance's
// connection (ids from 2^31 on the target's side), and the tunnel's data and close are relayed
// both ways. A push notification frame whose payload starts with an instance id (as the root
// server stand-in sends it) is handed on to that instance without the id. When an instance's
// connection begins or ends, it tells the root server stand-in (setting ROOT_SERVER_URL).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace Router
{
    public sealed class Server : IDisposable
    {
        private const byte LoginMsg = 1;
        private const byte OpenTunnelMsg = 2;
        private const byte TunnelOpenedMsg = 3;
        private const byte TunnelDataMsg = 4;
        private const byte TunnelClosedMsg = 5;
        private const byte PushNotificationMsg = 6;
        private const byte IncomingTunnelMsg = 7;

        private const int FrameHeaderLength = 9;
        private const int MaxPayloadLength = 16 * 1024 * 1024;

        private readonly TcpListener listener;
        private readonly object connectionsLock = new object();
        private readonly HashSet<Connection> connections = new HashSet<Connection>();
        private readonly Dictionary<Guid, Connection> instances = new Dictionary<Guid, Connection>();
        private int lastTunnelId;
        private Thread thread;
        private volatile bool stopped;

        public Server(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            stopped = true;
            listener.Stop();
            lock (connectionsLock)
            {
                foreach (var connection in connections)
                {
                    connection.Close();
                }
            }
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var connection = new Connection(client);
                lock (connectionsLock)
                {
                    connections.Add(connection);
                }
                new Thread(() => Run(connection)) { IsBackground = true }.Start();
            }
        }

        private void Run(Connection connection)
        {
            try
            {
                while (connection.Read(out byte type, out uint id, out byte[] payload))
                {
                    Handle(connection, type, id, payload);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is ArgumentException)
            {
                // gone, or a frame too short for its instance id: the connection ends
            }
            Closed(connection);
        }

        private void Handle(Connection connection, byte type, uint id, byte[] payload)
        {
            switch (type)
            {
                case LoginMsg:
                    lock (connectionsLock)
                    {
                        connection.InstanceId = new Guid(payload.AsSpan(0, 16));
                        instances[connection.InstanceId] = connection;
                    }
                    Report(connection.InstanceId, true);
                    break;
                case OpenTunnelMsg:
                    OpenTunnel(connection, id, new Guid(payload.AsSpan(0, 16)));
                    break;
                case TunnelOpenedMsg:
                    bool opened = payload.Length > 0 && payload[0] == 1;
                    var caller = opened ? Peer(connection, id) : Unpair(connection, id);
                    caller?.Connection.Send(TunnelOpenedMsg, caller.Value.Id, new[] { opened ? (byte)1 : (byte)0 });
                    break;
                case TunnelDataMsg:
                    var peer = Peer(connection, id);
                    if (peer == null)
                    {
                        connection.Send(TunnelClosedMsg, id, new byte[0]);
                    }
                    else
                    {
                        peer.Value.Connection.Send(TunnelDataMsg, peer.Value.Id, payload);
                    }
                    break;
                case TunnelClosedMsg:
                    var other = Unpair(connection, id);
                    other?.Connection.Send(TunnelClosedMsg, other.Value.Id, new byte[0]);
                    break;
                case PushNotificationMsg:
                    Connection target;
                    lock (connectionsLock)
                    {
                        instances.TryGetValue(new Guid(payload.AsSpan(0, 16)), out target);
                    }
                    target?.Send(PushNotificationMsg, 0, payload.Skip(16).ToArray());
                    break;
            }
        }

        /// <summary>
        /// Pairs the caller's tunnel with a new one on the target's connection and tells the
        /// target; the target's answer goes on to the caller.
        /// </summary>
        private void OpenTunnel(Connection caller, uint callerId, Guid targetInstance)
        {
            Connection target;
            uint targetId = (uint)Interlocked.Increment(ref lastTunnelId) | 0x80000000;
            lock (connectionsLock)
            {
                if (instances.TryGetValue(targetInstance, out target))
                {
                    caller.Tunnels[callerId] = (target, targetId);
                    target.Tunnels[targetId] = (caller, callerId);
                }
            }
            if (target == null)
            {
                caller.Send(TunnelOpenedMsg, callerId, new byte[] { 0 });
            }
            else
            {
                target.Send(IncomingTunnelMsg, targetId, caller.InstanceId.ToByteArray());
            }
        }

        private (Connection Connection, uint Id)? Peer(Connection connection, uint id)
        {
            lock (connectionsLock)
            {
                return connection.Tunnels.TryGetValue(id, out var peer) ? peer : null;
            }
        }

        /// <summary>
        /// Removes the tunnel from both its ends and returns the other end.
        /// </summary>
        private (Connection Connection, uint Id)? Unpair(Connection connection, uint id)
        {
            lock (connectionsLock)
            {
                if (!connection.Tunnels.Remove(id, out var peer))
                {
                    return null;
                }
                peer.Connection.Tunnels.Remove(peer.Id);
                return peer;
            }
        }

        private void Closed(Connection connection)
        {
            List<(Connection Connection, uint Id)> peers;
            bool gone = false;
            lock (connectionsLock)
            {
                connections.Remove(connection);
                if (instances.TryGetValue(connection.InstanceId, out var known) && known == connection)
                {
                    instances.Remove(connection.InstanceId);
                    gone = true;
                }
                peers = connection.Tunnels.Values.ToList();
                foreach (var peer in peers)
                {
                    peer.Connection.Tunnels.Remove(peer.Id);
                }
                connection.Tunnels.Clear();
            }
            foreach (var peer in peers)
            {
                peer.Connection.Send(TunnelClosedMsg, peer.Id, new byte[0]);
            }
            connection.Close();
            if (gone && !stopped)
            {
                Report(connection.InstanceId, false);
            }
        }

        /// <summary>
        /// Tells the root server stand-in that the instance is now connected, or no longer.
        /// </summary>
        private static void Report(Guid instance, bool online)
        {
            string root = Environment.GetEnvironmentVariable("ROOT_SERVER_URL");
            if (root == null)
            {
                return;
            }
            string body = "{\"InstanceID\":\"" + instance.ToString("N") + "\",\"IsOnline\":" + (online ? "true" : "false") + "}";
            try
            {
                using (var client = new HttpClient())
                {
                    client.PostAsync(root.TrimEnd('/') + "/root/routerv1/instanceconnectionstate", new StringContent(body)).Wait();
                }
            }
            catch (AggregateException e)
            {
                Console.Error.WriteLine("The root server at " + root + " is not there: " + e.InnerException.Message);
            }
        }

        private sealed class Connection
        {
            private readonly TcpClient client;
            private readonly NetworkStream stream;
            private readonly object sendLock = new object();

            internal Connection(TcpClient client)
            {
                this.client = client;
                stream = client.GetStream();
            }

            internal Guid InstanceId { get; set; }

            /// <summary>
            /// This connection's tunnels by their id on this side, with the other end.
            /// </summary>
            internal Dictionary<uint, (Connection Connection, uint Id)> Tunnels { get; } = new Dictionary<uint, (Connection Connection, uint Id)>();

            internal bool Read(out byte type, out uint id, out byte[] payload)
            {
                var header = new byte[FrameHeaderLength];
                type = 0;
                id = 0;
                payload = null;
                if (stream.ReadAtLeast(header, header.Length, false) < header.Length)
                {
                    return false;
                }
                type = header[0];
                id = BinaryPrimitives.ReadUInt32LittleEndian(header.AsSpan(1));
                int length = BinaryPrimitives.ReadInt32LittleEndian(header.AsSpan(5));
                if (length < 0 || length > MaxPayloadLength)
                {
                    return false;
                }
                payload = new byte[length];
                stream.ReadExactly(payload);
                return true;
            }

            internal void Send(byte type, uint id, byte[] payload)
            {
                var frame = new byte[FrameHeaderLength + payload.Length];
                frame[0] = type;
                BinaryPrimitives.WriteUInt32LittleEndian(frame.AsSpan(1), id);
                BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(5), payload.Length);
                payload.CopyTo(frame, FrameHeaderLength);
                lock (sendLock)
                {
                    try
                    {
                        stream.Write(frame, 0, frame.Length);
                    }
                    catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                    {
                        // the connection is gone; its reader cleans up
                    }
                }
            }

            internal void Close()
            {
                client.Close();
            }
        }
    }
}
