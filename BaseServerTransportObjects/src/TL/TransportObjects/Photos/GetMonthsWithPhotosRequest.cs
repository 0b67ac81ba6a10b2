/*
 * Authenticated request carrying one instance Guid at field 20. The class is marked Serializable
 * as well as ProtoContract, and the parameterless constructor leaves the id as Guid.Empty.
 */
using System;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Photos
{
    [Serializable]
    [ProtoContract]
    public class GetMonthsWithPhotosRequest : BaseAuthenticatedRequest
    {
        public GetMonthsWithPhotosRequest() { }

        public GetMonthsWithPhotosRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,
            Guid instanceId) : base(remoteInstanceAccessToken)
        {
            InstanceID = instanceId;
        }

        [ProtoMember(20)]
        public Guid InstanceID { get; set; }
    }
}
