using System;
using System.Collections.Generic;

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
        public Dictionary<Guid, string> LocalIPByInstanceID { get; set; }
    }
}
