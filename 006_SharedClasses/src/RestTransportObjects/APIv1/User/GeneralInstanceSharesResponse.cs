using System;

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
        public System.Collections.Generic.List<GeneralInstanceSharesResponseInstance> Instances { get; set; }
    }
}
