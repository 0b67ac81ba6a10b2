/*
 * Carries one instance ID and the raw bytes of an RSA public key to the root API as a PUT to the
 * updateinstancepublickey route. Through IReturn, ServiceStack clients read the reply as a
 * GetInstanceRSAPublicKeyResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    /// <summary>
    ///     To be used to store a new instance RSA public key.
    /// </summary>
    [Serializable]
    [DataContract]
    [RootRoute("/root/instancev1/updateinstancepublickey", "PUT")]
    public class SetInstanceRSAPublicKeyRequest : BaseUnsignedRootRequest, IReturn<GetInstanceRSAPublicKeyResponse>
    {
        /// <summary>
        /// An empty constructor lets serializers create the object before they fill in its data
        /// members.
        /// </summary>
        public SetInstanceRSAPublicKeyRequest()
        {
        }

        public SetInstanceRSAPublicKeyRequest(Guid instanceIDToSetKeyFor, byte[] rsaPublicKey)
        {
            InstanceIDToSetKeyFor = instanceIDToSetKeyFor;
            RSAPublicKey = rsaPublicKey;
        }

        [DataMember]
        public Guid InstanceIDToSetKeyFor { get; set; }

        [DataMember]
        public byte[] RSAPublicKey { get; set; }
    }
}
