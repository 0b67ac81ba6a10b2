/*
 * Signed request in which an instance submits a RemoteInstanceAccessToken for checking and
 * receives a VerifiedAuthenticationToken in RemoteInstanceTokenVerificationResponse, posted to the
 * full /api/root path.
 */
using System;

namespace SharedClasses.RestTransportObjects.APIv1.User.Token
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [ServiceStack.Route("/api/root/userv1/verifyremoteinstanceaccesstoken", "POST")]
    public class RemoteInstanceTokenVerificationRequest : BaseSignedRootRequest, ServiceStack.IReturn<RemoteInstanceTokenVerificationResponse>
    {
        /// <summary>
        /// There is no parameterless constructor, and the token property has a private setter, so
        /// code outside the class can set the token only through this constructor.
        /// </summary>
        public RemoteInstanceTokenVerificationRequest(
                                                    Guid ownInstanceID, string ownInstanceSecret,
                                                    RemoteInstanceAccessToken remoteInstanceTokenToVerify) 
                                            : base(ownInstanceID, ownInstanceSecret)
        {
            RemoteInstanceTokenToVerify = remoteInstanceTokenToVerify;
        }

        [System.Runtime.Serialization.DataMember]
        public RemoteInstanceAccessToken RemoteInstanceTokenToVerify { get; private set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class RemoteInstanceTokenVerificationResponse : BaseRestResponse
    {
        public RemoteInstanceTokenVerificationResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public VerifiedAuthenticationToken VerifiedAuthenticationToken { get; set; }
    }
}
