/*
 * Event data that carries one router connection, a ClientEndpoint, to the listeners of an event;
 * the constructor stores the connection as it is given, null included.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using BaseServer.Core.Common;
using BaseServer.Core.DAL;
using BaseServer.Core.SAL;
using BaseServer.Core.SAL.FolderWatcher;
using BaseServer.Core.SAL.Operations;
using BaseServer.Core.TL;
using BaseServer.TransportObjects;
using BaseServer.TransportObjects.Core;
using BaseServer.TransportObjects.DAL;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Transfers;
using BaseServer.TransportObjects.Tunnel.RequestReply;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using SharedClasses.Singleton;

namespace BaseServer.Core.TL.LocalRouter
{
    internal class RouterConnectionEventArgs : EventArgs
    {
        public RouterConnectionEventArgs(ClientEndpoint routerConnection)
        {
            RouterConnection = routerConnection;
        }

        /// <summary>
        /// The setter is internal, so code in this assembly can replace the connection after the
        /// arguments are created.
        /// </summary>
        internal ClientEndpoint RouterConnection { get; set; }
    }
}
