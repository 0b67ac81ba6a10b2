using BaseServer.Core.TL.Helper;
using BaseServer.Core.TL.LocalRouter;
using BaseServer.TransportObjects;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Connections;
using Newtonsoft.Json;
using SharedClasses;
using SharedClasses.ServerCommunication;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace BaseServer.Core.TL.RemoteInstance
{
    // Instance to instance
    internal class RemoteTLAPIManager : IDisposable
    {
        private bool disposed = false;
        private Action<BaseSystemNotification> pushNotificationHandler;

        private object updateConnectionsLock = new object();
        // Concurrent lists to handle connections per instance.
        // Each has its own lock to be independant on connect and send-operations.
        private ConcurrentDictionary<Guid, ConcurrentInstanceConnectionList> connections = new ConcurrentDictionary<Guid, ConcurrentInstanceConnectionList>();
        private ConcurrentDictionary<Guid, bool> connectionState = new ConcurrentDictionary<Guid, bool>();

        /// <summary>
        /// returns if the router connections manage is in use (meaning it has been started)
        /// </summary>
        internal RouterConnectionsManager RouterConnectionsManager
        {
            get; private set;
        }

        public RemoteTLAPIManager()
        {
        }

        /// <summary>
        /// StartRouterConnections. Starts connection to routers that are configured
        /// on the instance.
        /// </summary>
        /// <param name="pushNotificationHandler"></param>
        /// <param name="localInstance"></param>
        public void StartRouterConnections(Action<BaseSystemNotification> pushNotificationHandler, Instance localInstance)
        {
            if (RouterConnectionsManager == null)
            {
                this.pushNotificationHandler = pushNotificationHandler;
                RouterConnectionsManager = new RouterConnectionsManager(localInstance.InstanceID, localInstance.InstanceSecret);
                RouterConnectionsManager.PushNotificationReceived += RouterConnectionsManager_PushNotificationReceived;
            }
        }

        /// <summary>
        /// StopRouterConnections. Disconnect them if they were started.
        /// Can be called several times.
        /// </summary>
        public void StopRouterConnections()
        {
            if (RouterConnectionsManager != null)
            {
                RouterConnectionsManager.PushNotificationReceived -= RouterConnectionsManager_PushNotificationReceived;
                RouterConnectionsManager.Dispose();
                RouterConnectionsManager = null;
            }
        }

        /// <summary>
        /// Called by TLSelectInstanceRequestHandler after sucessfully accepting an incoming connection
        /// from a remote instance
        /// </summary>
        /// <param name="tLSelectInstanceRequestHandler"></param>
        public void AddIncomingConnection(TLSelectInstanceRequestHandler tLSelectInstanceRequestHandler)
        {
            ConcurrentInstanceConnectionList connectionList;
            if (!connections.TryGetValue(tLSelectInstanceRequestHandler.RemoteInstanceId, out connectionList))
            {
                var newList = new ConcurrentInstanceConnectionList(tLSelectInstanceRequestHandler.RemoteInstanceId, tLSelectInstanceRequestHandler.HandlingInstance);
                connectionList = connections.GetOrAdd(tLSelectInstanceRequestHandler.RemoteInstanceId, newList);
                if (connectionList != newList)
                    // => Another thread added it before this current thread could => dispose
                    newList.Dispose();
            }

            connectionList.AddIncoming(tLSelectInstanceRequestHandler);
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable

        /// <summary>
        /// This method will establish a connection to a remote instance.
        /// If a connection to the remote instance already exists, it will be returned,
        /// otherwise a new one will be created.
        ///
        /// returns an ITLAPI Interface to the remote instance
        /// </summary>
        /// <param name="remoteInstanceId"></param>
        /// <param name="localInstance"></param>
        /// <returns></returns>
        internal ITLAPI GetConnectionToRemoteInstance(Guid remoteInstanceId, Instance localInstance)
        {
            ConcurrentInstanceConnectionList connectionList;
            if (!connections.TryGetValue(remoteInstanceId, out connectionList))
            {
                var newList = new ConcurrentInstanceConnectionList(remoteInstanceId, localInstance);
                connectionList = connections.GetOrAdd(remoteInstanceId, newList);
                if (connectionList != newList)
                    // => Another thread added it before this current thread could => dispose
                    newList.Dispose();
            }
            var tcpTl = connectionList.GetConnectedTlApi(RouterConnectionsManager);
            if (tcpTl != null)
                return tcpTl.RemoteTLAPI;

            return null;
        }

        /// <summary>
        /// InvalidateAllConnections - Will invalidate all active or pending connections,
        /// so all future calls to GetConnectionToRemoteInstance
        /// will create and connect new connections that are based on new tcp object instances.
        /// </summary>
        internal void InvalidateAllConnections()
        {
            lock (updateConnectionsLock)
            {
                if (connections != null)
                {
                    foreach (var key in connections.Keys)
                    {
                        var connectionList = connections[key];
                        if (connectionList != null)
                            connectionList.Dispose();
                    }
                    connections.Clear();
                }
            }
        }

        /// <summary>
        /// Returns connection state for a specific remote instance.
        /// </summary>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        internal bool GetRemoteInstanceConnectionState(Guid instanceId)
        {
            // prefer this list, because this is the newest connection list which is updated instantly
            ConcurrentInstanceConnectionList connectionList;
            if (connections != null && connections.TryGetValue(instanceId, out connectionList))
            {
                if (connectionList.GetExistingConnectedTlApi() != null)
                    return true;
            }

            // else query status list, which is only updated by status update messages from router connections manager
            bool isConnected;
            if (connectionState.TryGetValue(instanceId, out isConnected))
                return isConnected;

            return false;
        }

        /// <summary>
        /// Should be called from TCPTL if it is being disconnected
        /// </summary>
        /// <param name="remoteInstanceId"></param>
        /// <param name="disconnectedTcpTl"></param>
        internal void OnTCPTLDisconnected(Guid remoteInstanceId, TCPTL disconnectedTcpTl)
        {
            if (!disposed)
            {
                ConcurrentInstanceConnectionList connectionList;
                if (connections != null && connections.TryGetValue(remoteInstanceId, out connectionList))
                {
                    connectionList.Remove(disconnectedTcpTl);
                }
                disconnectedTcpTl.Dispose();
            }
        }

        /// <summary>
        /// Called from router connection to update connection status
        /// </summary>
        /// <param name="remoteInstanceID"></param>
        /// <param name="isConnected"></param>
        internal void UpdateRemoteInstanceConnectionState(Guid remoteInstanceID, bool isConnected)
            => connectionState.AddOrUpdate(remoteInstanceID, isConnected, (k, v) => isConnected);

        #region private

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && !disposed)
            {
                disposed = true;

                if (disposing)
                {
                    // dispose connections
                    lock (updateConnectionsLock)
                    {
                        if (connections != null)
                        {
                            InvalidateAllConnections();
                            connections.Clear();
                            connections = null;
                        }
                        StopRouterConnections();
                    }
                }

                updateConnectionsLock = null;

                if (connectionState != null)
                {
                    connectionState.Clear();
                    connectionState = null;
                }
            }
        }

        private void RouterConnectionsManager_PushNotificationReceived(object sender, PushNotificationReceivedEventArgs e)
        {
            if (pushNotificationHandler != null)
                pushNotificationHandler(e.Notification);
        }

        #endregion private
    }
}
