using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class RequestUserDetailsResponse : BaseRestResponse
    {
        public RequestUserDetailsResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public UserTransportObj UserDetails { get; set; }
    }
}
