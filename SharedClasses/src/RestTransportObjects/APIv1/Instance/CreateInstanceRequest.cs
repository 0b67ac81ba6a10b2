using System;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/instancev1/createinstance", "POST")]
    public class CreateInstanceRequest : BaseSignedRootRequest, ServiceStack.IReturn<BaseRestResponse>
    {
        public CreateInstanceRequest()
        {
        }

        public CreateInstanceRequest(Guid instanceID, string instanceSecret, Guid ownerUserID, string instanceName, Defines.OSType osType, byte[] rsaPublicKey)
            : base(instanceID, instanceSecret)
        {
            OwnerUserID = ownerUserID;
            InstanceName = instanceName;
            OsType = osType;
            RSAPublicKey = rsaPublicKey;
        }

        [System.Runtime.Serialization.DataMember]
        public Guid OwnerUserID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string InstanceName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Defines.OSType OsType { get; set; }
        [System.Runtime.Serialization.DataMember]
        public byte[] RSAPublicKey { get; set; }
    }
}
