/*
 * Authenticated protobuf request that carries one photo identifier as a string on field 2, beside
 * the access token passed to the base class.
 */
using System;
using ProtoBuf;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Photos
{
    [ProtoContract]
  public class GetPhotoPathRequest : BaseAuthenticatedRequest
    {

      public GetPhotoPathRequest() { }

        public GetPhotoPathRequest(RemoteInstanceAccessToken remoteInstanceAccessToken, String photoID)
            : base(remoteInstanceAccessToken)
        {
            PhotoID = photoID;
        }

        [ProtoMember(2)]
        public string PhotoID { get; set; }
    }
}
