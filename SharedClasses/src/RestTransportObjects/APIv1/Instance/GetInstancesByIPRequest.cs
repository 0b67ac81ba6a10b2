using System;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/instancev1/instancesbyip", "GET")]
    public class GetInstancesByIPRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<InstancesByIPResponse>
    {
        public GetInstancesByIPRequest()
        {
        }
    }
}
