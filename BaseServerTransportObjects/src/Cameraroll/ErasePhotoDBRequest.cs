/*
 * Authenticated protobuf request that carries one target instance Guid next to the access token
 * handed to the base class.
 */
using System;
using ProtoBuf;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.Cameraroll
{
    [ProtoContract]
    public class ErasePhotoDBRequest : BaseAuthenticatedRequest
    {
        public ErasePhotoDBRequest()
        {
        }

        public ErasePhotoDBRequest(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid targetInstanceId)
            : base(remoteInstanceAccessToken)
        {
            InstanceID = targetInstanceId;
        }

        /// <summary>
        /// Serialized as field 1; a request built with the empty constructor leaves it as
        /// Guid.Empty.
        /// </summary>
        [ProtoMember(1)]
        public Guid InstanceID { get; set; }
    }
}
