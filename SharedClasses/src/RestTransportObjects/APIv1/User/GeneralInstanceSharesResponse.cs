using System;
using System.Collections.Generic;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class GeneralInstanceSharesResponse : BaseRestResponse
    {
        public GeneralInstanceSharesResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public List<GeneralInstanceSharesResponseInstance> Instances { get; set; }
    }
}
