/*
 * Signed request in which an instance, identified by its own ID and OwnInstanceSecret, hands over
 * a parsed browser instance token and gets back a VerifiedAuthenticationToken inside
 * LocalInstanceAccessTokenResponse.
 */
using System;
using SharedClasses.Authentication;

namespace SharedClasses.RestTransportObjects.APIv1.User.Token
{
    [Serializable]
    [ServiceStack.Route("/api/root/userv1/requestuseraccesstoken", "POST")]
    [System.Runtime.Serialization.DataContract]
    public class LocalInstanceAccessTokenRequest : BaseSignedRootRequest, 
        ServiceStack.IReturn<LocalInstanceAccessTokenResponse>
    {
        public LocalInstanceAccessTokenRequest()
        {
        }

        public LocalInstanceAccessTokenRequest(Guid ownInstanceID, string ownInstanceSecret, BrowserInstanceToken browserInstanceToken)
            :base(ownInstanceID, ownInstanceSecret)
        {
            BrowserInstanceToken = browserInstanceToken;
        }


        [System.Runtime.Serialization.DataMember]
        public BrowserInstanceToken BrowserInstanceToken { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class LocalInstanceAccessTokenResponse : BaseRestResponse
    {
        public LocalInstanceAccessTokenResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public VerifiedAuthenticationToken LocalAuthenticationToken { get; set; }

    }
}
