using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/userv1/updatepassword", "POST")]
    public class UpdateUserPasswordRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<BaseRestResponse>
    {
        public UpdateUserPasswordRequest()
        {
        }

        public UpdateUserPasswordRequest(Token.VerifiedAuthenticationToken authToken, Guid userID, string oldPassword, string newPassword)
        {
            AuthToken = authToken;
            UserID = userID;
            OldPassword = oldPassword;
            NewPassword = newPassword;
        }

        [System.Runtime.Serialization.DataMember]
        public Token.VerifiedAuthenticationToken AuthToken { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid UserID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string OldPassword { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string NewPassword { get; set; }
    }
}
