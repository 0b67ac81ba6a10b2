using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Photos
{
    [ProtoContract]
    public class PhotosPrecedingRequest : BaseAuthenticatedRequest
    {
        public PhotosPrecedingRequest() { }

        public PhotosPrecedingRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,
            string nodePath, int numBefore, int numAfter, bool isAlbumView) : base(remoteInstanceAccessToken)
        {
            NodePath = nodePath;
            NumBefore = numBefore;
            NumAfter = numAfter;
            IsAlbumView = isAlbumView;
        }

        [ProtoMember(2)]
        public string NodePath { get; set; }
        /// <summary>
        /// The number of nodes relative to the given node in the
        /// direction of the start of the current hit-list
        /// </summary>
        [ProtoMember(3)]
        public int NumBefore { get; set; }
        /// <summary>
        /// The number of nodes relative to the given node in the
        /// direction of the end of the current hit-list
        /// </summary>
        [ProtoMember(4)] 
        public int NumAfter { get; set; }

        /// <summary>
        /// If true: only return album-chips.
        /// If false: only return photos.
        /// </summary>
        [ProtoMember(5)]
        public bool IsAlbumView { get; set; }
    }
}
