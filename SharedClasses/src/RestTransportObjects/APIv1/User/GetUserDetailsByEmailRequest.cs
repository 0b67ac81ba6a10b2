using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/userv1/getuserdetailsbyemail", "POST")]
    public class GetUserDetailsByEmailRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<RequestUserDetailsResponse>
    {
        public GetUserDetailsByEmailRequest()
        {
        }

        public GetUserDetailsByEmailRequest(string email)
        {
            Email = email;
        }

        [System.Runtime.Serialization.DataMember]
        public string Email { get; set; }
    }
}
