/*
 * Authenticated request naming a node by instance id and path. The same shape serves adding and
 * removing, since no field in it states the direction.
 */
using System;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Favorites
{
    [ProtoContract]
    public class AddRemoveFavoriteRequest : BaseAuthenticatedRequest
    {
        public AddRemoveFavoriteRequest() { }

        public AddRemoveFavoriteRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,
            Guid instanceId, string nodePath) : base(remoteInstanceAccessToken)
        {
            InstanceID = instanceId;
            NodePath = nodePath;
        }

        /// <summary>
        /// Tags start at 20 here, as in the favorites, inbox and photo requests that use
        /// InstanceID.
        /// </summary>
        [ProtoMember(20)]
        public Guid InstanceID { get; set; }

        [ProtoMember(21)]
        public string NodePath { get; set; }
    }
}
