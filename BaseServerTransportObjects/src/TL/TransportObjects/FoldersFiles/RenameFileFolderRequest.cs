/*
 * Authenticated request to rename the node at SrcNodePath to NewName. The base class holds the
 * access token, and the two strings follow at fields 2 and 3.
 */
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.FoldersFiles
{
    [ProtoContract]
    public class RenameFileFolderRequest : BaseAuthenticatedRequest
    {
        public RenameFileFolderRequest() { }

        public RenameFileFolderRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,
            string srcNodePath, string newName) : base(remoteInstanceAccessToken)
        {
            SrcNodePath = srcNodePath;
            NewName = newName;
        }

        [ProtoMember(2)]
        public string SrcNodePath { get; set; }

        /// <summary>
        /// Both strings stay null when the request is built by the parameterless constructor.
        /// </summary>
        [ProtoMember(3)]
        public string NewName { get; set; }
    }
}
