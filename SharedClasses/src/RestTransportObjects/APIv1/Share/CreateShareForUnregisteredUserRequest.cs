using System;

namespace SharedClasses.RestTransportObjects.APIv1.Share
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/sharev1/createshareforunregistereduser", "POST")]
    public class CreateShareForUnregisteredUserRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<BaseRestResponse>
    {
        public CreateShareForUnregisteredUserRequest()
        {
        }

        public CreateShareForUnregisteredUserRequest(User.Token.VerifiedAuthenticationToken authToken, Guid instanceId, string path, string email, string shareName, Guid shareId, Guid createdByUserId)
        {
            AuthToken = authToken;
            InstanceId = instanceId;
            Path = path;
            Email = email;
            ShareName = shareName;
            ShareId = shareId;
            CreatedByUserId = createdByUserId;
        }

        [System.Runtime.Serialization.DataMember]
        public User.Token.VerifiedAuthenticationToken AuthToken { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid InstanceId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Path { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Email { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ShareName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid ShareId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid CreatedByUserId { get; set; }
    }
}
