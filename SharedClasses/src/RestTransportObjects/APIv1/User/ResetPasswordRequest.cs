using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/userv1/resetpassword", "POST")]
    public class ResetPasswordRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<BaseRestResponse>
    {
        public ResetPasswordRequest()
        {
        }

        public ResetPasswordRequest(string email)
        {
            Email = email;
        }

        [System.Runtime.Serialization.DataMember]
        public string Email { get; set; }
    }
}
