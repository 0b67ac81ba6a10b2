/*
 * Requests a share of one node for a list of email addresses with a given permission set, which
 * travels as an integer.
 */
using System;
using System.Linq;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using BaseServer.TransportObjects.FilesFolders;

namespace BaseServer.TransportObjects.Operations
{
    [ProtoContract]
    public class CreateShareRequest : SingleNodeRelatedRequest
    {
        public CreateShareRequest()
        {
        }

        public CreateShareRequest(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath, string[] emails,
            StorageAccessPermissions access)
            : base(remoteInstanceAccessToken, nodePath)
        {

            // A null list leaves Emails null. Otherwise the array is copied element by element, so
            // later edits to the caller's array do not change the request. An empty array gives an
            // empty Emails, which writes the same bytes as null.
            if (emails != null)
            {
                this.Emails = new string[emails.Count()];
                for (int i = 0; i < emails.Count(); i++)
                {
                    this.Emails[i] = emails[i];
                }
            }

            this.Access = access;
        }

        [ProtoMember(2)]
        public string[] Emails { get; set; }

        /// <summary>
        /// Tag 3 holds the permission value cast to int; Access is the typed view, and protobuf-net
        /// ignores it.
        /// </summary>
        [ProtoMember(3)]
        public int _access { get; set; }
        [ProtoIgnore]
        public StorageAccessPermissions Access
        {
            get
            {
                try
                {
                    return (StorageAccessPermissions)_access;
                }
                catch (InvalidCastException e)
                {
                    return StorageAccessPermissions.None;
                }
            }
            set
            {
                _access = (int)value;
            }
        }
    }
}
