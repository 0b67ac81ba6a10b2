/*
 * A POST request for /root/licensingv1/getlicenseusers whose only content is a verified token. Its
 * IReturn type binds the reply to GetLicenseUsersResponse.
 */
using System;
using ServiceStack;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using System.Runtime.Serialization;

namespace SharedClasses.RestTransportObjects.APIv1.Licensing
{
    [Serializable]
    [DataContract]
    [RootRoute("/root/licensingv1/getlicenseusers", "POST")]
    public class GetLicenseUsersRequest : IReturn<GetLicenseUsersResponse>
    {
        public GetLicenseUsersRequest ()
        {
        }

        [DataMember]
        public VerifiedAuthenticationToken AuthToken {get;set;}
    }
}
