using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class RegisterNewUserResponse : BaseRestResponse
    {
        public RegisterNewUserResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public Guid UserID { get; set; }
    }
}
