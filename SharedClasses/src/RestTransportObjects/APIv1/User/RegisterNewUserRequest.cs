using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/userv1/registernewuser", "POST")]
    public class RegisterNewUserRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<RegisterNewUserResponse>
    {
        public RegisterNewUserRequest()
        {
        }

        public RegisterNewUserRequest(string email, string password, string language, string userName)
        {
            Email = email;
            Password = password;
            Language = language;
            UserName = userName;
        }

        [System.Runtime.Serialization.DataMember]
        public string Email { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Password { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Language { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string UserName { get; set; }
    }
}
