/*
 * Authenticated request scoped by instance and share Guids at fields 20 and 24, plus an album
 * title at field 25.
 */
using System;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Photos
{
    [ProtoContract]
    public class GetNumInAlbumRequest : BaseAuthenticatedRequest
    {
        public GetNumInAlbumRequest() { }

        public GetNumInAlbumRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,
            Guid instanceId, Guid shareId, string albumTitle) : base(remoteInstanceAccessToken)
        {
            InstanceID = instanceId;
            AlbumTitle = albumTitle;
            ShareID = shareId;
        }

        [ProtoMember(20)]
        public Guid InstanceID { get; set; }

        [ProtoMember(24)]
        public Guid ShareID { get; set; }

        /// <summary>
        /// The album is named by a title string rather than an id, so the title is the only album
        /// selector in this request.
        /// </summary>
        [ProtoMember(25)]
        public string AlbumTitle { get; set; }
    }
}
