/*
 * A POST request for /root/licensingv1/starttrialforuser naming the user and the license type for
 * a trial, answered with RequestStartTrialResponse.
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
    [RootRoute("/root/licensingv1/starttrialforuser", "POST")]
    public class StartTrialByUserIDRequest : IReturn<RequestStartTrialResponse>

    {
        public StartTrialByUserIDRequest ()
        {
        }

        [DataMember]
        public VerifiedAuthenticationToken AuthToken { get; set; }

        [DataMember]
        public Guid UserID { get; set; }

        [DataMember]
        public Defines.LicenseType LicenseType { get; set; }

        /// <summary>
        /// Nullable start date, serialized as null when the caller leaves it unset.
        /// </summary>
        [DataMember]
        public DateTime? UnitTestTrialStartDate { get; set; }
    }
}
