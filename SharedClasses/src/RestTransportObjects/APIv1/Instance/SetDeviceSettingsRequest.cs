using System;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/instancev1/setdevicesettings", "POST")]
    public class SetDeviceSettingsRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<BaseRestResponse>
    {
        public SetDeviceSettingsRequest()
        {
        }

        public SetDeviceSettingsRequest(User.Token.VerifiedAuthenticationToken authToken, Guid instanceID, Guid userID, string instanceName, bool instanceHiddenWhenOffline)
        {
            AuthToken = authToken;
            InstanceID = instanceID;
            UserID = userID;
            InstanceName = instanceName;
            InstanceHiddenWhenOffline = instanceHiddenWhenOffline;
        }

        [System.Runtime.Serialization.DataMember]
        public User.Token.VerifiedAuthenticationToken AuthToken { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid InstanceID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid UserID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string InstanceName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool InstanceHiddenWhenOffline { get; set; }
    }
}
