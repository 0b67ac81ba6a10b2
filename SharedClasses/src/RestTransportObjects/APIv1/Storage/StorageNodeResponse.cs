/*
 * Describes one storage node: root id, path, directory flag, hash, size, change time and access
 * permissions. It is the element type of GetStorageNodeChildrenResponse.Nodes.
 */
using System;
using System.Runtime.Serialization;

namespace SharedClasses.RestTransportObjects.APIv1.Storage
{
    [Serializable]
    [DataContract]
    public class StorageNodeResponse : BaseRestResponse
    {
        [DataMember]
        public Guid RootID { get; set; }

        [DataMember]
        public String NodePath { get; set; }

        [DataMember]
        public Boolean IsDirectory { get; set; }

        [DataMember]
        public String Hash { get; set; }

        [DataMember]
        public Int64 Size { get; set; }

        [DataMember]
        public DateTime ChangedAt { get; set; }

        [DataMember]
        public Defines.StorageAccessPermissions Permissions { get; set; }
    }
}
