/*
 * A POST request for /root/sharev1/getshareidforguest carrying only the verified token. Its reply,
 * ShareIdForGuestResponse, holds one share Guid.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace SharedClasses.RestTransportObjects.APIv1.Share
{
    [Serializable]
    [RootRoute("/root/sharev1/getshareidforguest", "POST")]
    [DataContract]
    public class GetShareIdForGuestRequest : IReturn<ShareIdForGuestResponse>
    {
        public GetShareIdForGuestRequest()
        {
        }

        [DataMember]
        public VerifiedAuthenticationToken AuthToken{get;set;}
    }
}
