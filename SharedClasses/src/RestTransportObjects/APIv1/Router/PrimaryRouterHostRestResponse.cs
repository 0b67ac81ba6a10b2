using System;

namespace SharedClasses.RestTransportObjects.APIv1.Router
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class PrimaryRouterHostRestResponse : BaseRestResponse
    {
        public PrimaryRouterHostRestResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public string RouterHost { get; set; }
    }
}
