/*
 * The reply to GetUserLicenseDetailsByUserIDRequest, wrapping one UserLicenseTransportObj that
 * stays null unless the sender assigns it.
 */
using System;
using ServiceStack;
using System.Runtime.Serialization;
using SharedClasses;

namespace SharedClasses.RestTransportObjects.APIv1.Licensing
{
    [Serializable]
    [DataContract]
    public class RequestUserLicenseDetailsResponse : BaseRestResponse
    {
        public RequestUserLicenseDetailsResponse ()
        {
        }

        [DataMember]
        public UserLicenseTransportObj UserLicenseDetails { get; set; }
    }
}
