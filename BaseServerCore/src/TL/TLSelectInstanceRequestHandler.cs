using BaseServer.Core.TL.Tcp;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Connections;
using SharedClasses;
using System;
using System.IO;

namespace BaseServer.Core.TL
{
    /// <summary>
    /// Class is used by TCPTL to intercept the TLSelectInstance protocol messages.
    /// This class should instanciated by a router connection receiving a corresponding
    /// messages or by incoming connections.
    /// Its purpose is to pass the result of <see cref="TLSelectInstanceResponse"/> back to the caller.
    /// </summary>
    internal class TLSelectInstanceRequestHandler : IAbstractSocketObserver, IDisposable
    {
        private byte[] aesKey;
        private bool disposedValue = false;

        private object messageStreamLocker = new object();
        private MemoryStream messageStream = new MemoryStream();

        internal TLSelectInstanceRequestHandler(Instance handlingInstance)
        {
            HandlingInstance = handlingInstance;
        }

        #region IAbstractSocketObserver Members

        public void DataReceived(byte[] data, int length)
        {
            lock (messageStreamLocker)
            {
                messageStream.Seek(0, SeekOrigin.End); // sets the pointer to the end
                messageStream.Write(data, 0, length);
            }

            lock (messageStreamLocker)
            {
                var tlMessage = TLMessage.ReadMessage(messageStream);
                if (tlMessage != null && tlMessage.Header.Command == TLCommandType.TLSelectInstance)
                {
                    TLSelectInstanceMessage = tlMessage;
                    HandleTLSelectInstanceRequest(tlMessage.MsgData);
                }
                else
                {
                    // ignore anything else
                }
            }
        }

        public void OnDisconnect(string reason)
        {
            // ignore, nothing to do here.
        }

        #endregion IAbstractSocketObserver Members

        internal BaseServer.TransportObjects.Operations.Connections.TLSelectInstanceResponse TLSelectInstanceResponse { get; set; }

        internal Instance HandlingInstance { get; set; }

        /// <summary>
        /// AsyncConnection is handed over together with the tl select instance response,
        /// so caller can handle creation of a matching TCPTL instance.
        /// </summary>
        public IncomingTcpConnection AsyncConnection { get; set; }

        internal TLMessage TLSelectInstanceMessage { get; private set; }

        internal Guid RemoteInstanceId { get; set; }

        internal byte[] GetAesKey()
        {
            return aesKey;
        }

        private void HandleTLSelectInstanceRequest(byte[] msgData)
        {
            // decrypt it using the instance's private termination key
            msgData = HandlingInstance.PrivateKeypairCryptor.Decrypt(msgData);
            var tlSelectInstanceMessage = BinarySerialization.Deserialize<TransportObjects.Operations.TLSelectInstanceMessage>(msgData);

            var instanceIdEqual = HandlingInstance.InstanceID.Equals(tlSelectInstanceMessage.InstanceID);
            if (!instanceIdEqual)
            {
                // If this connection is arrived on a wrong instance for some reason
                // (e.g. because the request fails to reach the instance through the router),
                // don't accept this connection.
                Logging.LogError("TLSelectInstance: Instance {0} was requested, we are {1}.",
                    tlSelectInstanceMessage.InstanceID, HandlingInstance.InstanceID);
            }
            else
            {
                RemoteInstanceId = tlSelectInstanceMessage.RequestingInstanceID.Value;
                aesKey = tlSelectInstanceMessage.EncryptedSessionKey;
            }

            // If the instanceID is equal, parameter will be set to true => accept the connection,
            // otherwise to false and return response
            TLSelectInstanceResponse = new TransportObjects.Operations.Connections.TLSelectInstanceResponse(
                instanceIdEqual, Instance.GetApplicationVersion().Version);

            // handover to Peer (RemoteTLAPIManager) work to establish TCPTL instance that we don't need here anymore
            HandlingInstance.NetworkConnectionsManager.AddIncomingConnection(this);
        }

        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (messageStream != null)
                    {
                        messageStream.Dispose();
                        messageStream = null;
                    }
                }

                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Support
    }
}
