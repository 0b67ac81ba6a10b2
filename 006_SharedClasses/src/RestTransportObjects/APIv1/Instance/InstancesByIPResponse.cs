using System;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class InstancesByIPResponse : BaseRestResponse
    {
        public InstancesByIPResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public System.Collections.Generic.Dictionary<Guid, string> LocalIPByInstanceID { get; set; }
    }
}
