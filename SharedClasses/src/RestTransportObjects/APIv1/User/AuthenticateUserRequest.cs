using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/userv1/authenticateuser", "POST")]
    public class AuthenticateUserRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<AuthenticateUserResponse>
    {
        public AuthenticateUserRequest()
        {
        }

        public AuthenticateUserRequest(Guid instanceID, string email, string password)
        {
            InstanceID = instanceID;
            Email = email;
            Password = password;
        }

        [System.Runtime.Serialization.DataMember]
        public Guid InstanceID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Email { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Password { get; set; }
    }
}
