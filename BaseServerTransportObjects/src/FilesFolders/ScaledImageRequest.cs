/*
 * Requests a scaled image of one node with a target width, a target height and an aspect-ratio
 * flag, carried as tags 2 to 4 of this class's own nested message beneath the shared NodePath and
 * token.
 */
using ProtoBuf;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.FilesFolders
{
    [ProtoContract]
    public class ScaledImageRequest : SingleNodeRelatedRequest
    {
        public ScaledImageRequest()
        {
        }

        /// <summary>
        /// All three values are stored as given, with no range checks at this point.
        /// </summary>
        public ScaledImageRequest(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath, int width, int height,
            bool keepAspectRatio)
            : base(remoteInstanceAccessToken, nodePath)
        {
            this.Width = width;
            this.Height = height;
            this.KeepAspectRatio = keepAspectRatio;
        }

        [ProtoMember(2)]
        public int Width { get; set; }

        [ProtoMember(3)]
        public int Height { get; set; }

        [ProtoMember(4)]
        public bool KeepAspectRatio { get; set; }
    }
}
