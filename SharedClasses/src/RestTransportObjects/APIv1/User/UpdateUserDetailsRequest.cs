using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/userv1/updateuserdetails", "POST")]
    public class UpdateUserDetailsRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<BaseRestResponse>
    {
        public UpdateUserDetailsRequest()
        {
        }

        public UpdateUserDetailsRequest(Token.VerifiedAuthenticationToken authToken, string language, string userName)
        {
            AuthToken = authToken;
            Language = language;
            UserName = userName;
        }

        [System.Runtime.Serialization.DataMember]
        public Token.VerifiedAuthenticationToken AuthToken { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Language { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string UserName { get; set; }
    }
}
