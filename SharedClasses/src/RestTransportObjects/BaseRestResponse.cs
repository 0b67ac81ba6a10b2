using System;

namespace SharedClasses.RestTransportObjects
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class BaseRestResponse : BaseRootMessageProperties
    {
        public BaseRestResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public string ErrorMessage { get; set; }
    }
}
