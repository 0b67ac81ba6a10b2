/*
 * The reply to GetLicenseUsersRequest, holding two dictionaries keyed by user Guid: one of mail
 * addresses and one of full names. A client matches them by key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SharedClasses.RestTransportObjects.APIv1.Licensing
{
    [Serializable]
    [DataContract]
    public class GetLicenseUsersResponse : BaseRestResponse
    {
        public GetLicenseUsersResponse ()
        {
        }

        [DataMember]
        public Dictionary<Guid, string> LicenseUserMailList {get;set;}

        [DataMember]
        public Dictionary<Guid, string> LicenseUserFullnameList {get;set;}
    }
}
