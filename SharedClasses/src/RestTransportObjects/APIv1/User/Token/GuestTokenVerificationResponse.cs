/*
 * The reply to GuestTokenVerificationRequest, carrying a VerifiedGuestAuthenticationToken that is
 * null unless the sender sets it.
 */
using System;
using System.Runtime.Serialization;

namespace SharedClasses.RestTransportObjects.APIv1.User.Token
{
    [Serializable]
    [DataContract]
    public class GuestTokenVerificationResponse : BaseRestResponse
    {
        public GuestTokenVerificationResponse ()
        {
        }

        [DataMember]
        public VerifiedGuestAuthenticationToken GuestAccessToken { get; set; }
    }
}
