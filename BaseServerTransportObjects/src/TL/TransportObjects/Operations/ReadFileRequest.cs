/*
 * Authenticated request to read part of a node's file, given a start position, a length and a
 * content-hash flag.
 */
using ProtoBuf;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Operations
{
    [ProtoContract]
    public class ReadFileRequest : BaseAuthenticatedRequest
    {
        public ReadFileRequest() 
        {
            // Position 0 and Length -1 are defaults only for this constructor. The five-argument
            // constructor takes both values from its arguments without checks.
            Position = 0;
            Length = -1;
        }

        public ReadFileRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,
            string nodePath, long position, long length, bool contentHash) : base(remoteInstanceAccessToken)
        {
            NodePath = nodePath;
            Position = position;
            Length = length;
            ContentHash = contentHash;
        }

        [ProtoMember(2)]
        public string NodePath { get; set; }

        [ProtoMember(3)]
        public long Position { get; set; }
        [ProtoMember(4)]
        public long Length { get; set; }
        /// <summary>
        /// Sent as a flag only; no hash value travels in this request.
        /// </summary>
        [ProtoMember(5)]
        public bool ContentHash { get; set; }
    }
}
