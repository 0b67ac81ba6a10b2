/*
 * Unsigned GET request asking for the RSA public key of a given instance, routed to
 * /instancev1/requestinstancepublickey and answered with GetInstanceRSAPublicKeyResponse.
 */
using System;

namespace SharedClasses.RestTransportObjects.APIv1.Instance
{
    [Serializable]
    [RootRoute("/root/instancev1/requestinstancepublickey", "GET")]
    [System.Runtime.Serialization.DataContract]
    public class GetInstanceRSAPublicKeyRequest : BaseUnsignedRootRequest,
        ServiceStack.IReturn<GetInstanceRSAPublicKeyResponse>
    {
        public GetInstanceRSAPublicKeyRequest()
        {
        }

        public GetInstanceRSAPublicKeyRequest(Guid instanceIDToRequestKeyFor)
        {
            InstanceIDToRequestKeyFor = instanceIDToRequestKeyFor;
        }

        /// <summary>
        /// Identifies the instance whose key is requested; the request carries no identity of the
        /// sender.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Guid InstanceIDToRequestKeyFor { get; set; }
    }
}
