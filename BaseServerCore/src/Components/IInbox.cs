/*
 * Provides the inbox: resolving inbox node paths to storage nodes, giving the inbox node path for
 * a local instance, setting the inbox up through InitInbox, and creating a send-to link whose
 * result is a bool.
 */
using System;
using SharedClasses.Components;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using BaseServer.Core.SAL;
using BaseServer.Core.TL;
using SharedClasses;

namespace BaseServer.Core.Components
{
    public interface IInbox : IComponent
    {
        StorageNode GetInboxNode(string nodePath, VerifiedAuthenticationToken authToken, StorageAccessProvider storageAccessProvider);
        bool CreateSendToLink();
        string GetInboxNodePath(Guid localInstanceId);

        void InitInbox(Guid localInstanceId);
    }
}
