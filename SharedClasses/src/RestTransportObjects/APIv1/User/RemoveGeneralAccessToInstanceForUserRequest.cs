using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/userv1/removegeneralaccess", "POST")]
    public class RemoveGeneralAccessToInstanceForUserRequest : BaseSignedRootRequest, ServiceStack.IReturn<BaseRestResponse>
    {
        public RemoveGeneralAccessToInstanceForUserRequest()
        {
        }

        public RemoveGeneralAccessToInstanceForUserRequest(Guid instanceID, string instanceSecret, Guid userIDShareHolder)
            : base(instanceID, instanceSecret)
        {
            UserIDShareHolder = userIDShareHolder;
        }

        [System.Runtime.Serialization.DataMember]
        public Guid UserIDShareHolder { get; set; }
    }
}
