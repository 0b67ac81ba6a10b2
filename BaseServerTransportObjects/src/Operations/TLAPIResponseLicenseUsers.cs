/*
 * Returns two maps keyed by Guid, one to mail strings and one to full names. Both are marked
 * DataMember for DataContract serialization, and neither carries a ProtoMember tag.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Runtime.Serialization;
using SharedClasses.Exceptions;

namespace BaseServer.TransportObjects.Operations
{
    [Serializable]
    [DataContract]
    public class TLAPIResponseLicenseUsers : TLAPIResponse
    {
        public TLAPIResponseLicenseUsers()
        {
        }

        [DataMember]
        public Dictionary<Guid, string> LicenseUserMailList { get; set; }

        [DataMember]
        public Dictionary<Guid, string> LicenseUserFullnameList { get; set; }
    }
}
