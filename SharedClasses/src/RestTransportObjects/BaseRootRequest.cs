/*
 * Empty abstract root shared by the signed and unsigned request bases.
 */
using System;

namespace SharedClasses.RestTransportObjects
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public abstract class BaseRootRequest
    {
        protected BaseRootRequest()
        {
        }
    }
}
