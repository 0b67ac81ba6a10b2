/*
 * A GET request for /storage/object/get naming an object by NodePath, paired with
 * StorageObjectResponse, which returns the object's content as raw bytes.
 */
using System;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using ServiceStack;
using System.Runtime.Serialization;

namespace SharedClasses.RestTransportObjects.APIv1.Storage
{
    [Serializable]
    [DataContract]
    [RootRoute("/storage/object/get", "GET")]
    public class GetStorageObjectRequest : IReturn<StorageObjectResponse>
    {
        [DataMember]
        public VerifiedAuthenticationToken AuthToken { get; set; }

        [DataMember]
        public String NodePath { get; set; }
    }
}

namespace SharedClasses.RestTransportObjects.APIv1.Storage
{
    [Serializable]
    [DataContract]
    public class StorageObjectResponse : BaseRestResponse
    {
        /// <summary>
        /// Null unless the sender sets it, since the constructor allocates nothing.
        /// </summary>
        [DataMember]
        public byte[] ObjectData { get; set; }

        public StorageObjectResponse ()
        {
        }
    }

}
