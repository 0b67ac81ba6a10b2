/*
 * Authenticated request to move or copy nodes to a destination node. IsMove true selects move,
 * false selects copy, and the parameterless constructor leaves it false.
 */
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.FilesFolders
{
    [ProtoContract]
    public class MoveCopyFileFolderRequest : BaseAuthenticatedRequest
    {
        public MoveCopyFileFolderRequest() { }

        public MoveCopyFileFolderRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,
            string jsonNodePaths, string destinationNode, bool isMove) : base(remoteInstanceAccessToken)
        {
            JSONNodePaths = jsonNodePaths;
            DestNode = destinationNode;
            IsMove = isMove;
        }

        /// <summary>
        /// One string holds all source paths as JSON, so several nodes fit in a single field. The
        /// string is passed through unparsed by this class.
        /// </summary>
        [ProtoMember(2)]
        public string JSONNodePaths { get; set; }

        [ProtoMember(3)]
        public string DestNode { get; set; }

        [ProtoMember(4)]
        public bool IsMove { get; set; }
    }
}
