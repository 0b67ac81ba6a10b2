/*
 * Guest token whose text form is GAT_ followed by the guest share ID and the instance ID in
 * 32-digit hex and then the random value; it has no parsing constructor.
 */
using System;

namespace SharedClasses.Authentication
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class GuestAccessToken : BaseAuthenticationToken
    {
        public GuestAccessToken()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public Guid GuestShareID { get; set; }

        public override string StringRepresentation
        {
            get
            {
                return string.Join("_", "GAT", GuestShareID.ToString("N"), InstanceID.ToString("N"), RandomValue);
            }
        }
    }
}
