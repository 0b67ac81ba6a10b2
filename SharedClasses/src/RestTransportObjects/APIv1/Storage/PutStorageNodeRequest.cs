/*
 * A POST body for /storage/node/save describing one node: its share, path, directory flag, hash,
 * size and content bytes, answered with BaseRestResponse. It uses ServiceStack's own Route
 * attribute.
 */
using System;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using ServiceStack;
using System.Runtime.Serialization;

namespace SharedClasses.RestTransportObjects.APIv1.Storage
{
    [Serializable]
    [DataContract]
    [Route("/storage/node/save", "POST")]
    public class PutStorageNodeRequest : IReturn<BaseRestResponse>
    {
        public PutStorageNodeRequest()
        {
        }

        [DataMember]
        public VerifiedAuthenticationToken AuthToken { get; set; }

        [DataMember]
        public Guid ShareID { get; set; }

        [DataMember]
        public String NodePath { get; set; }

        [DataMember]
        public Boolean IsDirectory { get; set; }

        [DataMember]
        public string Hash { get; set; }

        /// <summary>
        /// A long, so sizes beyond the int range fit.
        /// </summary>
        [DataMember]
        public long Size { get; set; }

        [DataMember]
        public byte[] ObjectData { get; set; }
    }
}
