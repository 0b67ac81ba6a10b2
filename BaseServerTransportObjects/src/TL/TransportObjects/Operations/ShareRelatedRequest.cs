/*
 * Carries the Guid of one share for share-specific requests. It is registered as tag 8 under
 * BaseAuthenticatedRequest and adds ShareID at tag 2 in its own nested level.
 */
using System;
using ProtoBuf;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Operations
{
    [ProtoContract]
    public class ShareRelatedRequest : BaseAuthenticatedRequest
    {
        public ShareRelatedRequest()
        {
        }

        public ShareRelatedRequest(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid shareID)
            : base(remoteInstanceAccessToken)
        {
            this.ShareID = shareID;
        }

        [ProtoMember(2)]
        public Guid ShareID { get; set; }
    }
}
