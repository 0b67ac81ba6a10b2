/*
 * Common part of the incoming and outgoing TCP connections. BeginReceive starts one background
 * thread that reads the socket and hands every block it reads to the current receiver, which
 * SetReceiver may swap at any time (the TL select handshake hands the socket over to a TCPTL).
 * When the peer closes the socket or a read fails, the receiver gets OnDisconnect and the socket
 * is closed; a local Dispose closes it without that notification. Sends are serialized so that
 * frames from several threads never interleave.
 */
using System;
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Threading;
using SharedClasses;

namespace BaseServer.Core.TL.Tcp
{
    internal abstract class TcpConnectionBase : IAbstractSocket, IDisposable
    {
        /// <summary>
        /// Each read lands in this one buffer, and DataReceived gets that same array every time. A
        /// receiver must copy any bytes it needs after the call returns, because the next read
        /// overwrites them.
        /// </summary>
        private const int ReceiveBufferSize = 64 * 1024;

        protected Socket tcpConnection;

        /// <summary>
        /// Volatile so the receive thread sees a receiver that SetReceiver swapped in from another
        /// thread. It becomes null on dispose, after which reads are no longer handed on.
        /// </summary>
        private volatile IAbstractSocketObserver receiver;
        private readonly object sendLock = new object();
        /// <summary>
        /// Serves as a once-only flag through Interlocked. It is 0 until the first BeginReceive and
        /// 1 after.
        /// </summary>
        private int receiveStarted;
        private volatile bool disposed;

        protected TcpConnectionBase(Socket tcpConnection, IAbstractSocketObserver receiver)
        {
            this.tcpConnection = tcpConnection;
            this.receiver = receiver;
        }

        public bool Connected
        {
            get
            {
                // Reads the field once into a local, since Dispose may set it to null from another
                // thread between the checks.
                var socket = tcpConnection;
                try
                {
                    return !disposed && socket != null && socket.Connected;
                }
                catch (ObjectDisposedException)
                {
                    return false;
                }
            }
        }

        public void SetReceiver(IAbstractSocketObserver receiver)
        {
            this.receiver = receiver;
        }

        public void BeginReceive()
        {
            // Exchange returns the old value, so only the first call sees 0 and starts a thread.
            // Later calls see 1 and return, which leaves a single reader on the socket.
            if (Interlocked.Exchange(ref receiveStarted, 1) == 1)
            {
                return;
            }
            var thread = new Thread(ReceiveLoop);
            thread.IsBackground = true;
            thread.Name = "TcpConnection receive";
            thread.Start();
        }

        public void Send(byte[] data)
        {
            if (data != null)
            {
                SendAll(data, 0, data.Length);
            }
        }

        public void Send(ulong data)
        {
            // Little endian, as the receiving side reads the header with BinaryReader.ReadUInt64.
            var bytes = new byte[sizeof(ulong)];
            // For example, 1 is written as the bytes 01 00 00 00 00 00 00 00.
            BinaryPrimitives.WriteUInt64LittleEndian(bytes, data);
            SendAll(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Unlike the other two overloads, this one turns socket, dispose and invalid-operation
        /// failures into false after logging them. Other exceptions, such as a bad offset or count,
        /// still propagate.
        /// </summary>
        public bool Send(byte[] data, int offset, int count)
        {
            try
            {
                SendAll(data, offset, count);
                return true;
            }
            catch (Exception ex)
            {
                if (!(ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException))
                {
                    throw;
                }
                Logging.LogInfo("Sending {0} bytes failed: {1}.", count, ex.Message);
                return false;
            }
        }

        private void SendAll(byte[] data, int offset, int count)
        {
            var socket = tcpConnection;
            // This check runs before the lock. The exception it throws is what the bool-returning
            // Send maps to false.
            if (disposed || socket == null)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            lock (sendLock)
            {
                // A blocking Send may take fewer bytes than asked, so the loop repeats until all
                // are sent. For example, with count 100 and a first send of 60, offset becomes 60
                // and count 40. The lock keeps these chunks from interleaving with another
                // thread's frame.
                while (count > 0)
                {
                    int sent = socket.Send(data, offset, count, SocketFlags.None);
                    offset += sent;
                    count -= sent;
                }
            }
        }

        private void ReceiveLoop()
        {
            var buffer = new byte[ReceiveBufferSize];
            string reason = "closed by peer";
            // The loop ends on local dispose, a null socket, a read failure, or a zero-length
            // read.
            while (!disposed)
            {
                int read;
                try
                {
                    var socket = tcpConnection;
                    if (socket == null)
                    {
                        reason = "no socket";
                        break;
                    }
                    read = socket.Receive(buffer, 0, buffer.Length, SocketFlags.None);
                }
                catch (Exception ex)
                {
                    if (!(ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException))
                    {
                        throw;
                    }
                    reason = ex.Message;
                    break;
                }
                // Receive returns 0 once the peer has shut down its side, so reason keeps its
                // initial text.
                if (read <= 0)
                {
                    break;
                }
                try
                {
                    // Takes a snapshot so a concurrent SetReceiver or Dispose cannot null the
                    // receiver mid-call. A receiver exception is logged and reading goes on, so
                    // one bad block does not drop the connection.
                    var currentReceiver = receiver;
                    if (currentReceiver != null)
                    {
                        currentReceiver.DataReceived(buffer, read);
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogError("Error handling {0} received bytes: {1}", read, ex);
                }
            }
            // If disposed is already true, a local Dispose ended the loop (its close makes the
            // blocked Receive throw), and no OnDisconnect is raised. Otherwise the receiver is
            // told first, and then the socket is closed.
            if (!disposed)
            {
                var currentReceiver = receiver;
                if (currentReceiver != null)
                {
                    try
                    {
                        currentReceiver.OnDisconnect(reason);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogError("Error handling disconnect: {0}", ex);
                    }
                }
                Dispose();
            }
        }

        /// <summary>
        /// The disposed flag makes repeated calls no-ops. It is set first so the receive loop,
        /// woken by the close, recognises a local dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
                if (disposing)
                {
                    var socket = tcpConnection;
                    // The field is cleared before closing, so Send and Connected see null instead
                    // of a socket being torn down.
                    tcpConnection = null;
                    if (socket != null)
                    {
                        try
                        {
                            if (socket.Connected)
                            {
                                socket.Shutdown(SocketShutdown.Both);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (!(ex is SocketException || ex is ObjectDisposedException))
                            {
                                throw;
                            }
                            // already closed by the peer
                        }
                        socket.Close();
                    }
                }
                // Cleared even when disposing is false, so no further data or disconnect reaches
                // the old receiver.
                receiver = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
