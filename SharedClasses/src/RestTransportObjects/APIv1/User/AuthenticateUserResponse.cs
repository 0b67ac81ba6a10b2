using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class AuthenticateUserResponse : BaseRestResponse
    {
        public AuthenticateUserResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public Authentication.GlobalAuthenticationTokenPair TokenPair { get; set; }
    }
}
