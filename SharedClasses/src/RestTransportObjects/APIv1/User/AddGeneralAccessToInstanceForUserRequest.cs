using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/userv1/addgeneralaccess", "POST")]
    public class AddGeneralAccessToInstanceForUserRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<AddGeneralAccessResponse>
    {
        public AddGeneralAccessToInstanceForUserRequest()
        {
        }

        public AddGeneralAccessToInstanceForUserRequest(Token.VerifiedAuthenticationToken authToken, Guid instanceID, string userEmail, Guid shareID, string shareName)
        {
            AuthToken = authToken;
            InstanceID = instanceID;
            UserEmail = userEmail;
            ShareID = shareID;
            ShareName = shareName;
        }

        [System.Runtime.Serialization.DataMember]
        public Token.VerifiedAuthenticationToken AuthToken { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid InstanceID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string UserEmail { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid ShareID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ShareName { get; set; }
    }
}
