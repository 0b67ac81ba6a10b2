/*
 * Serves as the base for requests about a single node path and holds NodePath at tag 5, after the
 * subclass tags 1 to 4. A serialized IconRequest nests as BaseTransportObject tag 1, then
 * BaseAuthenticatedRequest tag 2, then this class's tag 1, with NodePath and the token each
 * written in their own level.
 */
using ProtoBuf;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using BaseServer.TransportObjects.Operations;

namespace BaseServer.TransportObjects.FilesFolders
{
    [ProtoContract]
    [ProtoInclude(1, typeof (IconRequest))]
    [ProtoInclude(2, typeof (ScaledImageRequest))]
    [ProtoInclude(3, typeof (CreateShareRequest))]
    [ProtoInclude(4, typeof(UploadFileRequest))]
    public class SingleNodeRelatedRequest : BaseAuthenticatedRequest
    {
        public SingleNodeRelatedRequest()
        {
        }

        public SingleNodeRelatedRequest(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath)
            : base(remoteInstanceAccessToken)
        {
            this.NodePath = nodePath;
        }


        [ProtoMember(5)]
        public string NodePath { get; set; }
    }
}
