/*
 * Describes a file upload to a node. The SingleNodeRelatedRequest base takes the access token and
 * node path, and this class adds a file name, an update time and a hash flag at fields 2, 3 and 6.
 */
using System;
using BaseServer.TransportObjects.FilesFolders;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.Operations
{
    [Serializable]
    [ProtoContract]
    public class UploadFileRequest : SingleNodeRelatedRequest
    {
        public UploadFileRequest() { }

        public UploadFileRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,
            string nodePath, string fileName, DateTime updatedAt, bool computeHash) : base(remoteInstanceAccessToken, nodePath)
        {
            FileName = fileName;
            UpdatedAt = updatedAt;
            ComputeHash = computeHash;
        }

        [ProtoMember(2)]
        public string FileName { get; set; }
        /// <summary>
        /// Nullable, so a request built by the parameterless constructor carries no time. The
        /// five-argument constructor always stores its non-null DateTime argument.
        /// </summary>
        [ProtoMember(3)]
        public DateTime? UpdatedAt { get; set; }
        [ProtoMember(6)]
        public bool ComputeHash { get; set; }
    }
}
