/*
 * Authenticated request for a range of photos in one album, named by title. It is scoped by
 * instance and share Guids, with Index and Count at fields 22 and 23.
 */
using System;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Photos
{
    [ProtoContract]
    public class GetPhotosInAlbumRequest : BaseAuthenticatedRequest
    {
        public GetPhotosInAlbumRequest() { }

        public GetPhotosInAlbumRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,
            Guid instanceId, int index, int count, Guid shareId, string albumTitle) : base(remoteInstanceAccessToken)
        {
            InstanceID = instanceId;
            Index = index;
            Count = count;
            ShareID = shareId;
            AlbumTitle = albumTitle;
        }

        [ProtoMember(20)]
        public Guid InstanceID { get; set; }
        /// <summary>
        /// Index and Count are stored without range checks, and the field numbers match
        /// GetAlbumsRequest (20, 22, 23, 24), with AlbumTitle added at 25.
        /// </summary>
        [ProtoMember(22)]
        public int Index { get; set; }
        [ProtoMember(23)]
        public int Count { get; set; }
        [ProtoMember(24)]
        public Guid ShareID { get; set; }
        [ProtoMember(25)]
        public string AlbumTitle { get; set; }
    }
}
