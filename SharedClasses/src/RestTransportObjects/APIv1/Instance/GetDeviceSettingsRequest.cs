using System;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/instancev1/getdevicesettings", "GET")]
    public class GetDeviceSettingsRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<DeviceSettingsResponse>
    {
        public GetDeviceSettingsRequest()
        {
        }

        public GetDeviceSettingsRequest(User.Token.VerifiedAuthenticationToken authToken, Guid instanceID)
        {
            AuthToken = authToken;
            InstanceID = instanceID;
        }

        [System.Runtime.Serialization.DataMember]
        public User.Token.VerifiedAuthenticationToken AuthToken { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid InstanceID { get; set; }
    }
}
