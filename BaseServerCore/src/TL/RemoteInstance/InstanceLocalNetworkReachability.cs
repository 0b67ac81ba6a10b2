using BaseServer.Core.TL.Tcp;
using SharedClasses;
using SharedClasses.ServerCommunication;
using System;
using System.Net;
using System.Threading;

namespace BaseServer.Core.TL.RemoteInstance
{
    /// <summary>
    /// The purposed of this class is to check whether the a remote instance is in the local LAN
    /// </summary>
    internal class InstanceLocalNetworkReachability : IDisposable
    {
        private bool disposed;
        private OutgoingTcpConnection result = null;
        ManualResetEventSlim connectedHandle = new ManualResetEventSlim(false);
        private object setResultLock = new object();
        private bool resultTaken;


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
                    if (connectedHandle != null)
                    {
                        connectedHandle.Dispose();
                        connectedHandle = null;
                    }
                }
                result = null;
            }
        }

        #endregion IDisposable

        internal OutgoingTcpConnection LanSocketToInstance(Guid instanceID)
        {
            // get all known local ips for the instance from rootserver
            var localInstancesWithIP = RootServerCommunicator.InstancesByIP();

            // check if instance is connected
            if (localInstancesWithIP != null && localInstancesWithIP.ContainsKey(instanceID)
                && !String.IsNullOrEmpty(localInstancesWithIP[instanceID]))
            {
                var localIPs = localInstancesWithIP[instanceID].Split(
                    new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                if (localIPs.Length > 0)
                {
                    Logging.LogInfo("Supposing instance {0} and us to be behind same NAT gateway, local address: {1}", instanceID,
                        localInstancesWithIP[instanceID]);

                    foreach (var ip in localIPs)
                        ThreadPool.QueueUserWorkItem(TryConnect, ip);

                    // Note: This is a timeout - don't do anything after this regardless of what happens above
                    // (if we detect network availability, we'll won't wait for the entire time and continue)
                    connectedHandle.Wait(2500);
                    lock (setResultLock)
                        resultTaken = true;

                    // Note: If there is are multiple network interfaces through which the remote instance can be
                    // reached, there may still be several parallel connection attempts running. The one that won't
                    // be used will abort on its own using its own timeout logic.

                    return result;
                }
            }

            return null;
        }

        private void TryConnect(object state)
        {
            OutgoingTcpConnection localNetInstanceSocket = null;
            try
            {
                // convert to string
                // NOTE: This should not fail, because we know that we
                // queue only strings
                string ip = (string)state;

                // over TCP
                localNetInstanceSocket =
                    new OutgoingTcpConnection(IPAddress.Parse(ip), TLServer.DefaultPort, null);
                if (localNetInstanceSocket.ConnectToPeer(2500))
                {
                    if (Monitor.TryEnter(setResultLock))
                    {
                        // Note: It might be possible that two connections were being
                        // established at the same time causing two connections to be in this section.
                        // Check if result is null before setting.
                        if (result == null && !resultTaken)
                        {
                            Logging.LogInfo("Connected to {0}.", ip);
                            result = localNetInstanceSocket;
                            connectedHandle.Set();
                        }
                        else
                            localNetInstanceSocket.Dispose();

                        Monitor.Exit(setResultLock);
                    }
                    else
                    {
                        // As this is dispensable and only an optimization for implementations
                        // that support connecting to parallel on different ips
                        // (that are all the same remote instance), this will be only disposed.
                        localNetInstanceSocket.Dispose();
                    }
                }
                else
                {
                    Logging.LogInfo("Connecting to {0} failed.", ip);
                    localNetInstanceSocket.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logging.LogError("TryConnect: " + ex);
                if (localNetInstanceSocket != null && localNetInstanceSocket != result)
                    localNetInstanceSocket.Dispose();
            }
        }
    }
}
