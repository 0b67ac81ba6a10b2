/*
 * Authenticated request carrying one instance Guid at field 20. With only a parameterless
 * constructor, callers set InstanceID after construction.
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
    public class GetInboxNodeRequest : BaseAuthenticatedRequest
    {
        public GetInboxNodeRequest(){}

        [ProtoMember(20)]
        public Guid InstanceID { get; set; }
    }
}
