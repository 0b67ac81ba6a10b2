/*
 * Asks /api/root/userv1/verifyguestaccesstoken, via ServiceStack's Route attribute, to verify a
 * guest token. It inherits BaseSignedRootRequest and is answered with
 * GuestTokenVerificationResponse.
 */
using System;
using System.Runtime.Serialization;
using SharedClasses.Authentication;

namespace SharedClasses.RestTransportObjects.APIv1.User.Token
{
    [Serializable]
    [DataContract]
    [ServiceStack.Route("/api/root/userv1/verifyguestaccesstoken", "POST")]
    public class GuestTokenVerificationRequest : BaseSignedRootRequest, ServiceStack.IReturn <GuestTokenVerificationResponse>
    {
        
        public GuestTokenVerificationRequest()
        {
        }

        /// <summary>
        /// Chains to the empty constructor first, then stores the token to verify.
        /// </summary>
        public GuestTokenVerificationRequest(GuestAccessToken tokenToVerify) : this()
        {
            GuestTokenToVerify = tokenToVerify;
        }

        [DataMember]
        public GuestAccessToken GuestTokenToVerify {get;set;}
    }
}
