/*
 * Response carrying an instance's RSA public key as raw bytes on top of BaseRestResponse.
 */
using System;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class GetInstanceRSAPublicKeyResponse : BaseRestResponse
    {
        public GetInstanceRSAPublicKeyResponse()
        {
        }

        [System.Runtime.Serialization.DataMember]
        public byte[] RSAPublicKey { get; set; }
    }
}
