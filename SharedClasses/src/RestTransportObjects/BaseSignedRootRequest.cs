/*
 * Base for requests in which the calling instance identifies itself with OwnInstanceID and
 * OwnInstanceSecret, both set by the protected constructor or left at their defaults by the
 * parameterless one.
 */
using System;

namespace SharedClasses.RestTransportObjects
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public abstract class BaseSignedRootRequest : BaseRootRequest
    {
        protected BaseSignedRootRequest()
        {
        }

        protected BaseSignedRootRequest(Guid ownInstanceID, string ownInstanceSecret)
        {
            OwnInstanceID = ownInstanceID;
            OwnInstanceSecret = ownInstanceSecret;
        }

        [System.Runtime.Serialization.DataMember]
        public Guid OwnInstanceID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string OwnInstanceSecret { get; set; }
    }
}
