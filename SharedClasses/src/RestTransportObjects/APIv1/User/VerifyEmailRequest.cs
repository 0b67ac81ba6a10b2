/*
 * POST to /userv1/verifyemail carrying only a verification code, answered with a plain
 * BaseRestResponse and based on no root request class.
 */
using System;

namespace SharedClasses.RestTransportObjects.APIv1.User
{
    [Serializable]
    [RootRoute("/root/userv1/verifyemail", "POST")]
    [System.Runtime.Serialization.DataContract]
    public class VerifyEmailRequest : ServiceStack.IReturn<BaseRestResponse>
    {
        public VerifyEmailRequest()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public string VerificationCode { get; set; }
    }
}
