using System;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/instancev1/updateinstanceversion", "POST")]
    public class UpdateInstanceVersionRequest : BaseSignedRootRequest, ServiceStack.IReturn<BaseRestResponse>
    {
        public UpdateInstanceVersionRequest()
        {
        }

        public UpdateInstanceVersionRequest(Guid instanceID, string instanceSecret, string version)
            : base(instanceID, instanceSecret)
        {
            Version = version;
        }

        [System.Runtime.Serialization.DataMember]
        public string Version { get; set; }
    }
}
