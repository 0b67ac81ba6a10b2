using SharedClasses;
using SharedClasses.ServerCommunication;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using BaseServer.TransportObjects.Operations.Connections;
using BaseServer.Core.TL;
using BaseServer.Core.TL.Tcp;
using BaseServer.Core.TL.LocalRouter;
using System.Security.Cryptography;

namespace BaseServer.Core.TL.RemoteInstance
{
    // Internal class responsible for managing a list of active / pending connections to
    // a specific remote instance. This will be run by RemoteTLAPIManager, creating
    // an instance of ConcurrentInstanceConnectionList for each remote instance that
    // this local instance connects to so this local instance can call TLAPI methods on the remote instances.
    internal class ConcurrentInstanceConnectionList : IDisposable
    {
        private bool disposed = false;
        private Instance localInstance;
        private readonly Guid targetInstanceId;
        private object listLock = new object();
        private HashSet<TCPTL> connectionsToInstance = new HashSet<TCPTL>();


        internal ConcurrentInstanceConnectionList(Guid targetInstanceId, Instance localInstance)
        {
            this.targetInstanceId = targetInstanceId;
            this.localInstance = localInstance;
        }

        /// <summary>
        /// Called from on other instance's thread to add incoming TLSelectInstance connections
        /// from the instance that is requesting it
        /// </summary>
        /// <param name="tLSelectInstanceRequestHandler"></param>
        public void AddIncoming(TLSelectInstanceRequestHandler tLSelectInstanceRequestHandler)
        {
            TCPTL instance = null;
            try
            {
                // Create connection instance
                instance = new TCPTL(localInstance, tLSelectInstanceRequestHandler.RemoteInstanceId, tLSelectInstanceRequestHandler.GetAesKey());
                tLSelectInstanceRequestHandler.AsyncConnection.SetReceiver(instance);
                instance.AsyncConnection = tLSelectInstanceRequestHandler.AsyncConnection;
                tLSelectInstanceRequestHandler.AsyncConnection = null;

                // Send tl select instance response
                // Note: This was incoming connection, so both ends use the same encryption key for communication
                instance.SendMessage(
                    tLSelectInstanceRequestHandler.TLSelectInstanceMessage.Header.Command, tLSelectInstanceRequestHandler.TLSelectInstanceMessage.Header.Id,
                    false, true, BinarySerialization.Serialize(tLSelectInstanceRequestHandler.TLSelectInstanceResponse), true);

                // Add TCPTL connection instance to connections
                lock (listLock)
                {
                    connectionsToInstance.Add(instance);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError("ConcurrentInstanceConnectionList.AddIncoming failed: " + ex);
                if (instance != null)
                    instance.Dispose();
            }
        }

        /// <summary>
        /// Returns an existing connected TCPTL from the list, if no such connection exists, creates a new one
        /// and returns it.
        /// </summary>
        /// <param name="routerConnectionsManager">
        /// Router connections manager instance, that might be required (and if so, will be used)
        /// in case establishing a connection to the client instance is not possible in any other way.
        /// </param>
        public TCPTL GetConnectedTlApi(RouterConnectionsManager routerConnectionsManager)
        {
            // don't lock if an existing connection can be returned
            var existing = GetExistingConnectedTlApi();
            if (existing != null)
                return existing;

            lock (listLock)
            {
                // check again in case it was added while waiting for lock
                existing = GetExistingConnectedTlApi();
                if (existing != null)
                    return existing;

                // create and connect a new connection
                return AddNewConnection(routerConnectionsManager);
            }
        }

        public TCPTL GetExistingConnectedTlApi()
        {
            foreach (var connection in GetThreadSafeEnumerationClone())
                if (connection.IsConnected)
                    return connection;

            return null;
        }

        /// <summary>
        /// Called when the insance is disconnected (entirely).
        /// </summary>
        /// <param name="tcpTl"></param>
        public void Remove(TCPTL tcpTl)
        {
            lock (listLock)
            {
                if (connectionsToInstance != null)
                {
                    connectionsToInstance.Remove(tcpTl);
                }
            }
        }


        #region private

        /// <summary>
        /// Creats a connection using direct LAN reachability between instances behind on NAT.
        /// Returns TCPTL object containig the connection or null.
        /// </summary>
        /// <param name="remoteInstanceId"></param>
        /// <param name="localInstance"></param>
        /// <param name="aesKey"></param>
        /// <returns></returns>
        private static TCPTL GetDirectConnectionToRemoteInstance(Guid remoteInstanceId, Instance localInstance, byte[] aesKey)
        {
            using (var netHelper = new InstanceLocalNetworkReachability())
            {
                var outgoingConnection = netHelper.LanSocketToInstance(remoteInstanceId);
                if (outgoingConnection != null)
                {
                    // This instance seems to have LAN connectivity to the target instance
                    // (They may be on the same local network.) Create a TCP connection object
                    // to handle incoming messages of this connection and send tl select instance
                    // request to the instance
                    Logging.LogInfo("Instance {0} is in the same LAN", remoteInstanceId);

                    // create TCPTL instance that is based on the client's outgoing connection
                    var tcpTl = new TCPTL(localInstance, remoteInstanceId, aesKey);
                    outgoingConnection.SetReceiver(tcpTl);
                    tcpTl.AsyncConnection = outgoingConnection;
                    outgoingConnection.BeginReceive();

                    if (tcpTl.AsyncConnection.Connected)
                    {
                        // send tlselectinstance and wait for a response (cancage if necessary)
                        var tlSelectResponse = tcpTl.RemoteTLAPI.SendTLSelectInstanceRequest(remoteInstanceId, 5 * 1000);
                        if (tlSelectResponse != null && tlSelectResponse.TLSelectInstanceResult)
                        {
                            Logging.LogDebug("The instance <{0}> confirmed the connection.", remoteInstanceId);
                            return tcpTl;
                        }
                        else
                        {
                            Logging.LogError("The instance {0} did not confirm the connection.", remoteInstanceId);
                            tcpTl.Dispose();
                        }
                    }
                    else
                    {
                        Logging.LogWarning("Unable to establish TCP connection to <{0}>", remoteInstanceId);
                        tcpTl.Dispose();
                    }
                }
            }
            return null;
        }

        private TCPTL AddNewConnection(RouterConnectionsManager routerConnectionsManager)
        {
            lock (listLock)
            {
                if (connectionsToInstance != null)
                {
                    // it needs to use the same encryption key value for both sides
                    // (Or else both instances won't be able to understand each other)
                    var aesKey = new byte[16];
                    using (var rnd = RandomNumberGenerator.Create())
                    {
                        rnd.GetBytes(aesKey); // Generate AES key
                    }

                    TCPTL newConnectedTcpTl = GetDirectConnectionToRemoteInstance(targetInstanceId, localInstance, aesKey);
                    if (newConnectedTcpTl != null)
                    {
                        // success => update
                        connectionsToInstance.Add(newConnectedTcpTl);
                        return newConnectedTcpTl;
                    }

                    // No direct tcp connection possible => Create a router tunnel

                    var remoteRouterTunnel = routerConnectionsManager.GetRouterToInstance(targetInstanceId);
                    if (remoteRouterTunnel != null)
                    {
                        try
                        {
                            // there is a remote router that the client instance is connected to

                            // create TCPTL instance that is based on the router's outgoing connection
                            newConnectedTcpTl = new TCPTL(localInstance, targetInstanceId, aesKey);

                            // get tunnel connection instance
                            newConnectedTcpTl.AsyncConnection = remoteRouterTunnel.OpenTunnelToInstance(
                                targetInstanceId, 90 * 1000, newConnectedTcpTl);

                            if (newConnectedTcpTl.AsyncConnection != null)
                            {
                                // send tlselectinstance and wait for a response (cancage if necessary)
                                var tlSelectResponse =
                                    newConnectedTcpTl.RemoteTLAPI.SendTLSelectInstanceRequest(targetInstanceId, 90 * 1000);
                                if (tlSelectResponse != null && tlSelectResponse.TLSelectInstanceResult)
                                {
                                    Logging.LogDebug("The instance <{0}> confirmed the connection.", targetInstanceId);
                                    connectionsToInstance.Add(newConnectedTcpTl);
                                    return newConnectedTcpTl;
                                }
                            }

                            // no success => dispose
                            newConnectedTcpTl.Dispose();
                            newConnectedTcpTl = null;
                        }
                        catch (Exception ex)
                        {
                            if (newConnectedTcpTl != null)
                            {
                                newConnectedTcpTl.Dispose();
                                newConnectedTcpTl = null;
                            }
                            Logging.LogError("Unable to create router connection to {0}: {1}.", targetInstanceId, ex.Message);
                        }
                    }
                    else
                    {
                        Logging.LogInfo("Unable to get a connected socket to instance {0}: No router connection.", targetInstanceId);
                    }
                }
            }
            return null;
        }

        private IEnumerable<TCPTL> GetThreadSafeEnumerationClone()
        {
            if (listLock != null)
            {
                lock (listLock)
                {
                    if (connectionsToInstance != null)
                    {
                        var result = new TCPTL[connectionsToInstance.Count];
                        var i = 0;
                        foreach (var item in connectionsToInstance)
                        {
                            result[i] = item;
                            i++;
                        }
                        return result;
                    }
                }
            }
            return new TCPTL[0];
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;

                if (disposing)
                {
                    lock (listLock)
                    {
                        var list = GetThreadSafeEnumerationClone();
                        if (list != null)
                        {
                            foreach (var connection in list)
                            {
                                connection.Dispose();
                            }
                            connectionsToInstance.Clear();
                            connectionsToInstance = null;
                        }
                    }
                }

                localInstance = null;
            }
        }

        #endregion IDisposable

        #endregion private
    }
}
