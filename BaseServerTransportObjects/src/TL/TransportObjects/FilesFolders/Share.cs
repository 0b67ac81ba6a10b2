/*
 * Describes one share: its ID, root path, a user ID with that user's name and email, the
 * permission set, a display name, an instance identifier and the node type. It is a standalone
 * contract outside the BaseTransportObject hierarchy, so it has no subtype tag of its own. The two
 * enums travel as integers under tags 4 and 7, each with a typed property that protobuf-net
 * ignores.
 */
using System;
using BaseServer.TransportObjects.FilesFolders;
using ProtoBuf;
using SharedClasses;
using SharedClasses.Defines;

namespace BaseServer.TransportObjects.TL.TransportObjects.FilesFolders
{
    [Serializable]
    [ProtoContract]
    public class Share
    {
        public Share()
        {

        }

        [ProtoMember(1)]
        public Guid ID { get; set; }

        [ProtoMember(2)]
        public string RootPath { get; set; }

        [ProtoMember(3)]
        public Guid UserID { get; set; }

        [ProtoMember(4)]
        public int _permissions { get; set; }
        [ProtoIgnore]
        public StorageAccessPermissions Permissions
        {
            get
            {
                try
                {
                    return (StorageAccessPermissions)_permissions;
                }
                catch (InvalidCastException e)
                {
                    return StorageAccessPermissions.None;
                }
            }
            set
            {
                _permissions = (int)value;
            }
        }

        [ProtoMember(5)]
        public string Name { get; set; }

        [ProtoMember(6)]
        public string InstanceID { get; set; }

        /// <summary>
        /// Stores FolderFileNodeType by its integer value, so the receiver must map the numbers to
        /// the same enum members.
        /// </summary>
        [ProtoMember(7)]
        public int _type { get; set; }
        [ProtoIgnore]
        public FolderFileNode.FolderFileNodeType Type
        {
            get
            {
                try
                {
                    return (FolderFileNode.FolderFileNodeType)_type;
                }
                catch (InvalidCastException e)
                {
                    Logging.LogError(e, "Error casting int to FolderFileNodeType in Share");
                    return FolderFileNode.FolderFileNodeType.NONE;
                }
            }
            set
            {
                _type = (int)value;
            }
        }

        [ProtoMember(8)]
        public string UserName { get; set; }

        [ProtoMember(9)]
        public string UserEmail { get; set; }
    }
}
