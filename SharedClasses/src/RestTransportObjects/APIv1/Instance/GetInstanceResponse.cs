using System;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class GetInstanceResponse : BaseRestResponse
    {
        public GetInstanceResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public User.GeneralInstanceSharesResponseInstance Instance { get; set; }
    }
}
