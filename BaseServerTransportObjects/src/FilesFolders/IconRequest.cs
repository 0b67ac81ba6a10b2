/*
 * Requests an icon of one node at a given width. Width's tag 2 sits in this class's own nested
 * message, so it does not clash with the base's subclass tag 2.
 */
using ProtoBuf;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.FilesFolders
{
    [ProtoContract]
    public class IconRequest : SingleNodeRelatedRequest
    {
        public IconRequest()
        {
        }

        public IconRequest(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath, int width)
            : base(remoteInstanceAccessToken, nodePath)
        {
            this.Width = width;
        }

        [ProtoMember(2)]
        public int Width { get; set; }
    }
}
