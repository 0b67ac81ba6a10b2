/*
 * Authenticated protobuf request to change a share. It names the share and the instance by Guid
 * and carries StorageAccessPermissions, which travel as the int _permissions on field 4 while
 * Permissions converts both ways.
 */
using System;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Operations
{
    [ProtoContract]
    public class ChangeShareRequest : BaseAuthenticatedRequest
    {
        public ChangeShareRequest()
        {
        }

        /// <summary>
        /// All three values are stored as given, and the token goes to the base constructor.
        /// </summary>
        public ChangeShareRequest(RemoteInstanceAccessToken remoteInstanceAccessToken, Guid shareId, Guid instanceId,
            StorageAccessPermissions permissions)
            : base(remoteInstanceAccessToken)
        {
            ShareID = shareId;
            InstanceID = instanceId;
            Permissions = permissions;
        }

        [ProtoMember(2)]
        public Guid ShareID { get; set; }

        [ProtoMember(3)]
        public Guid InstanceID { get; set; }

        [ProtoMember(4)]
        public int _permissions { get; set; }

        [ProtoIgnore]
        public StorageAccessPermissions Permissions
        {
            get
            {
                try
                {
                    // Any int is cast straight to StorageAccessPermissions, including values with
                    // no named member.
                    return (StorageAccessPermissions)_permissions;
                }
                catch (InvalidCastException)
                {
                    return StorageAccessPermissions.NONE;
                }
            }
            set { _permissions = (int)value; }
        }
    }
}
