using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/userv1/getuserdetailsbyid", "POST")]
    public class GetUserDetailsByUserIDRequest : BaseUnsignedRootRequest, ServiceStack.IReturn<RequestUserDetailsResponse>
    {
        public GetUserDetailsByUserIDRequest()
        {
        }

        public GetUserDetailsByUserIDRequest(Guid userID)
        {
            UserID = userID;
        }

        [System.Runtime.Serialization.DataMember]
        public Guid UserID { get; set; }
    }
}
