/*
 * Base for root messages that stores a TLAPIResult and derives Success from it instead of storing
 * a separate flag.
 */
using System;

namespace SharedClasses.RestTransportObjects
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public abstract class BaseRootMessageProperties
    {
        protected BaseRootMessageProperties()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public Defines.TLAPIResult Result { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Success
        {
            get
            {
                // Four results count as success, including both INSTANCE_FREE and INSTANCE_EXISTS,
                // so an existence check passes either way; any value not listed yields false.
                switch (Result)
                {
                    case Defines.TLAPIResult.INSTANCE_FREE:
                    case Defines.TLAPIResult.INSTANCE_EXISTS:
                    case Defines.TLAPIResult.SUCCESS:
                    case Defines.TLAPIResult.NO_DATA_OK:
                        return true;
                    default:
                        return false;
                }
            }
        }
    }
}
