using System;

namespace SharedClasses.RestTransportObjects.APIv1.Share
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/sharev1/getshareforunregistereduser", "POST")]
    public class GetShareForUnregisteredUserRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<ShareForUnregisteredUserResponse>
    {
        public GetShareForUnregisteredUserRequest()
        {
        }

        public GetShareForUnregisteredUserRequest(Guid shareId)
        {
            ShareId = shareId;
        }

        [System.Runtime.Serialization.DataMember]
        public Guid ShareId { get; set; }
    }
}
