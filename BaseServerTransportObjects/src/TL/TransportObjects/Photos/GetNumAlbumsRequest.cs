/*
 * Authenticated request scoped by instance and share Guids at fields 20 and 24. The parameterless
 * constructor leaves both as Guid.Empty, and the other constructor sets both from its arguments.
 */
using System;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Photos
{
    [ProtoContract]
    public class GetNumAlbumsRequest : BaseAuthenticatedRequest
    {
        public GetNumAlbumsRequest() { }

        public GetNumAlbumsRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,
            Guid instanceId, Guid shareId) : base(remoteInstanceAccessToken)
        {
            InstanceID = instanceId;
            ShareID = shareId;
        }

        [ProtoMember(20)]
        public Guid InstanceID { get; set; }
        
        [ProtoMember(24)]
        public Guid ShareID { get; set; }
    }
}
