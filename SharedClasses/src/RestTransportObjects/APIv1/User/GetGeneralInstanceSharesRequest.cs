using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/userv1/getgeneralinstanceshares", "POST")]
    public class GetGeneralInstanceSharesRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<GeneralInstanceSharesResponse>
    {
        public GetGeneralInstanceSharesRequest()
        {
        }

        public GetGeneralInstanceSharesRequest(Token.VerifiedAuthenticationToken authToken, Guid userID, Guid instanceID)
        {
            AuthToken = authToken;
            UserID = userID;
            InstanceID = instanceID;
        }

        [System.Runtime.Serialization.DataMember]
        public Token.VerifiedAuthenticationToken AuthToken { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid UserID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid InstanceID { get; set; }
    }
}
