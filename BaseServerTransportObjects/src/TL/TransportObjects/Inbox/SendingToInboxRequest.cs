/*
 * Authenticated request shaped like GetInboxNodeRequest: one instance Guid at field 20, set by
 * callers after construction.
 */
using System;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Inbox
{
    [ProtoContract]
    public class SendingToInboxRequest : BaseAuthenticatedRequest
    {
        public SendingToInboxRequest(){}

        [ProtoMember(20)]
        public Guid InstanceID { get; set; }
    }
}
