/*
 * Authenticated protobuf request that names one target instance by Guid; the token goes to the
 * base constructor and only InstanceID is added here.
 */
using System;
using ProtoBuf;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.Cameraroll
{
    /// <summary>
    /// This returns the photo indexer settings for a specific device
    /// </summary>
    [ProtoContract]
    public class GetDeviceSettingRequest : BaseAuthenticatedRequest
    {
        public GetDeviceSettingRequest()
        {
        }

        public GetDeviceSettingRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,Guid targetInstanceId)
            : base(remoteInstanceAccessToken)
        {
            InstanceID = targetInstanceId;
        }

        /// <summary>
        /// Field 78 is used here, while the setting-change request uses 1; each type keeps its own
        /// number.
        /// </summary>
        [ProtoMember(78)]
        public Guid InstanceID { get; set; }

    }
}
