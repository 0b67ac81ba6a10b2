/*
 * Unsigned POST to /instancev1/wakeinstance that names an instance to wake and a user, together
 * with an already verified authentication token, and gets back a plain BaseRestResponse.
 */
using System;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [RootRoute("/root/instancev1/wakeinstance", "POST")]
    public class WakeInstanceRequest : BaseUnsignedRootRequest, 
                                                                ServiceStack.IReturn<BaseRestResponse>
    {
        public WakeInstanceRequest()
        {
        }

        public WakeInstanceRequest(User.Token.VerifiedAuthenticationToken authToken, Guid instanceToWakeUp, Guid userId)
        {
            AuthToken = authToken;
            InstanceToWakeUp = instanceToWakeUp;
            UserID = userId;
        }

        /// <summary>
        /// The token travels as a whole object, so the receiver gets its flags and IDs rather than
        /// a text form.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public User.Token.VerifiedAuthenticationToken AuthToken { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid InstanceToWakeUp { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid UserID { get; set; }
    }
}
