/*
 * A data contract for one user's license: user id, license type, expiry date and trial flag. It is
 * nested inside RequestUserLicenseDetailsResponse.
 */
using System;
using ServiceStack;
using System.Runtime.Serialization;
using SharedClasses;

namespace SharedClasses.RestTransportObjects.APIv1.Licensing
{
    [Serializable]
    [DataContract]
    public class UserLicenseTransportObj
    {
        public UserLicenseTransportObj()
        {
        }

        [DataMember]
        public Guid UserID { get; set; }

        [DataMember]
        public Defines.LicenseType LicenseType { get; set; }

        /// <summary>
        /// Not nullable, so an unset expiry serializes as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime ExpiryDate { get; set; }

        [DataMember]
        public bool IsTrial { get; set; }
    }
}
