/*
 * Authenticated request asking for the favorites of one instance. It carries only that instance's
 * Guid at protobuf field 20, beside the access token held by the base class.
 */
using System;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Favorites
{
    [ProtoContract]
    public class GetFavoritesRequest : BaseAuthenticatedRequest
    {
        public GetFavoritesRequest() { }

        public GetFavoritesRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,
            Guid instanceId) : base(remoteInstanceAccessToken)
        {
            InstanceID = instanceId;
        }

        [ProtoMember(20)]
        public Guid InstanceID { get; set; }
    }
}
