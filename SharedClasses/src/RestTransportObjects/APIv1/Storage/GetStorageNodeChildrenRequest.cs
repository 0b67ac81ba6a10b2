/*
 * Pairs a GET request for /storage/node/children, which names a node by path with a verified
 * token, with a response listing that node's children as StorageNodeResponse entries.
 */
using System;
using System.Collections.Generic;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using ServiceStack;
using System.Runtime.Serialization;

namespace SharedClasses.RestTransportObjects.APIv1.Storage
{
    [Serializable]
    [DataContract]
    [RootRoute("/storage/node/children", "GET")]
    public class GetStorageNodeChildrenRequest : IReturn<GetStorageNodeChildrenResponse>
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
    public class GetStorageNodeChildrenResponse : BaseRestResponse
    {
        [DataMember]
        public List<StorageNodeResponse> Nodes { get; set; }

        public GetStorageNodeChildrenResponse ()
        {
            // Allocating the list here lets code building a reply add nodes at once, without a
            // null check.
            Nodes = new List<StorageNodeResponse> ();
        }
    }
}
