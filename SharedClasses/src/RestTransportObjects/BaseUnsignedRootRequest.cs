/*
 * Marker base for requests that carry no instance ID or OwnInstanceSecret.
 */
using System;

namespace SharedClasses.RestTransportObjects
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public abstract class BaseUnsignedRootRequest : BaseRootRequest
    {
        protected BaseUnsignedRootRequest()
        {
        }
    }
}
