/*
 * Asks /root/licensingv1/getuserlicensedetails for one user's license details. The reply type is
 * RequestUserLicenseDetailsResponse.
 */
using System;
using ServiceStack;
using System.Runtime.Serialization;
using SharedClasses;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace SharedClasses.RestTransportObjects.APIv1.Licensing
{
    [Serializable]
    [DataContract]
    [RootRoute("/root/licensingv1/getuserlicensedetails", "POST")]
    public class GetUserLicenseDetailsByUserIDRequest : IReturn<RequestUserLicenseDetailsResponse>
    {
        public GetUserLicenseDetailsByUserIDRequest ()
        {
        }

        [DataMember]
        public VerifiedAuthenticationToken AuthToken { get; set; }

        [DataMember]
        public Guid UserID { get; set; }

        /// <summary>
        /// Nullable, so a caller can leave it unset and it serializes as null.
        /// </summary>
        [DataMember]
        public DateTime? UnitTestPretendDate { get; set; }
    }
}
