using System;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/instancev1/takeoverinstance", "POST")]
    public class TakeOverInstanceRequest : BaseSignedRootRequest, ServiceStack.IReturn<BaseRestResponse>
    {
        public TakeOverInstanceRequest()
        {
        }

        public TakeOverInstanceRequest(User.Token.VerifiedAuthenticationToken authToken, Guid instanceID, string instanceSecret, Guid ownerUserID)
            : base(instanceID, instanceSecret)
        {
            AuthToken = authToken;
            OwnerUserID = ownerUserID;
        }

        [System.Runtime.Serialization.DataMember]
        public User.Token.VerifiedAuthenticationToken AuthToken { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid OwnerUserID { get; set; }
    }
}
