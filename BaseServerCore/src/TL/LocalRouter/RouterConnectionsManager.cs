/*
 * Keeps this instance's router connections (ClientEndpoint). In the background it asks the root
 * server once for the instance's primary router host; when there is none, it holds no router
 * connection at all and GetRouterToInstance returns null. Otherwise it connects to that router,
 * through which peers reach this instance and routers push notifications
 * (PushNotificationReceived). GetRouterToInstance returns a connection to the router the root
 * server names for the remote instance (the primary one when it names none), connecting on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BaseServer.TransportObjects;
using SharedClasses;
using SharedClasses.ServerCommunication;

namespace BaseServer.Core.TL.LocalRouter
{
    internal class RouterConnectionsManager : IDisposable
    {
        private readonly Guid instanceId;
        private readonly string instanceSecret;
        private readonly Lazy<string> primaryRouterHost;
        private readonly Dictionary<string, ClientEndpoint> endpoints = new Dictionary<string, ClientEndpoint>(StringComparer.OrdinalIgnoreCase);
        private readonly object endpointsLock = new object();
        private volatile bool disposed;

        public event EventHandler<PushNotificationReceivedEventArgs> PushNotificationReceived;

        internal RouterConnectionsManager(Guid instanceId, string instanceSecret)
        {
            this.instanceId = instanceId;
            this.instanceSecret = instanceSecret;
            primaryRouterHost = new Lazy<string>(RequestPrimaryRouterHost, LazyThreadSafetyMode.ExecutionAndPublication);
            ThreadPool.QueueUserWorkItem(_ => ConnectPrimaryRouter());
        }

        /// <summary>
        /// A connection to the router through which the given instance can be reached, or null when
        /// this instance has no router or the router cannot be reached.
        /// </summary>
        internal ClientEndpoint GetRouterToInstance(Guid remoteInstanceId)
        {
            if (disposed || string.IsNullOrEmpty(primaryRouterHost.Value))
            {
                return null;
            }
            string host = null;
            try
            {
                host = RootServerCommunicator.RequestRouterIp(remoteInstanceId);
            }
            catch (Exception ex)
            {
                Logging.LogError("Could not get the router of instance {0}: {1}", remoteInstanceId, ex.Message);
            }
            return GetEndpoint(string.IsNullOrEmpty(host) ? primaryRouterHost.Value : host);
        }

        private string RequestPrimaryRouterHost()
        {
            try
            {
                string host = RootServerCommunicator.GetPrimaryRouterHost(instanceId, false);
                if (string.IsNullOrEmpty(host))
                {
                    Logging.LogInfo("No router is known for this instance, using direct connections only.");
                }
                return host;
            }
            catch (Exception ex)
            {
                Logging.LogError("Could not get the primary router host: {0}", ex.Message);
                return null;
            }
        }

        private void ConnectPrimaryRouter()
        {
            if (!string.IsNullOrEmpty(primaryRouterHost.Value))
            {
                GetEndpoint(primaryRouterHost.Value);
            }
        }

        private ClientEndpoint GetEndpoint(string host)
        {
            lock (endpointsLock)
            {
                if (disposed)
                {
                    return null;
                }
                ClientEndpoint endpoint;
                if (endpoints.TryGetValue(host, out endpoint))
                {
                    if (endpoint.Connected)
                    {
                        return endpoint;
                    }
                    endpoints.Remove(host);
                    endpoint.Dispose();
                }
                try
                {
                    endpoint = ClientEndpoint.Connect(host, instanceId, instanceSecret, OnPushNotification);
                    endpoints[host] = endpoint;
                    return endpoint;
                }
                catch (Exception ex)
                {
                    Logging.LogError("Could not connect to router {0}: {1}", host, ex.Message);
                    return null;
                }
            }
        }

        private void OnPushNotification(BaseSystemNotification notification)
        {
            var handler = PushNotificationReceived;
            if (handler != null)
            {
                handler(this, new PushNotificationReceivedEventArgs(notification));
            }
        }

        public void Dispose()
        {
            ClientEndpoint[] toClose;
            lock (endpointsLock)
            {
                if (disposed)
                {
                    return;
                }
                disposed = true;
                toClose = endpoints.Values.ToArray();
                endpoints.Clear();
            }
            foreach (var endpoint in toClose)
            {
                endpoint.Dispose();
            }
        }
    }
}
