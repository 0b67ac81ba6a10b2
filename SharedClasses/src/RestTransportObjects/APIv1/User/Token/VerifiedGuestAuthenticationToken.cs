using System;
using System.Runtime.Serialization;

namespace SharedClasses.RestTransportObjects.APIv1.User.Token
{
    [Serializable]
    [DataContract]
    public class VerifiedGuestAuthenticationToken : VerifiedAuthenticationToken
    {
        public VerifiedGuestAuthenticationToken ()
        {
        }

        /// <summary>
        /// Gets or sets the share which the guest can access with this token
        /// </summary>
        /// <value>The guest share ID.</value>
        [DataMember]
        public Guid GuestShareId { get; set; }

        /// <summary>
        /// Gets the string representation of this token.
        /// </summary>
        /// <value>The string representation.</value>
        public override string StringRepresentation {
            get {
                return String.Join ("_", "GAT", GuestShareId.ToString ("N"), InstanceID.ToString ("N"), RandomValue);
            }
        }
    }
}
