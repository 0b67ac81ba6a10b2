/*
 * Carries a notification that a router pushed to this instance (for example that a remote
 * instance went on- or offline) from the RouterConnectionsManager to its listeners.
 */
using System;
using BaseServer.TransportObjects;

namespace BaseServer.Core.TL.LocalRouter
{
    internal class PushNotificationReceivedEventArgs : EventArgs
    {
        public PushNotificationReceivedEventArgs(BaseSystemNotification notification)
        {
            Notification = notification;
        }

        public BaseSystemNotification Notification { get; private set; }
    }
}
