using System;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/instancev1/instancedetails", "POST")]
    public class InstanceDetailsRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<GetInstanceResponse>
    {
        public InstanceDetailsRequest()
        {
        }

        public InstanceDetailsRequest(Guid instanceID, Guid userID)
        {
            InstanceID = instanceID;
            UserID = userID;
        }

        [System.Runtime.Serialization.DataMember]
        public Guid InstanceID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid UserID { get; set; }
    }
}
