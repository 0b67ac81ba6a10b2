/*
 * Authenticated protobuf request that adds one folder path, IndexerPath, to what the base request
 * already carries from its access token.
 */
using System;
using ProtoBuf;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.Cameraroll
{
    [ProtoContract]
    public class AddRemoveIndexerFolderRequest : BaseAuthenticatedRequest
    {
        public AddRemoveIndexerFolderRequest()
        {
        }

        public AddRemoveIndexerFolderRequest(RemoteInstanceAccessToken remoteInstanceAccessToken, String indexerPath)
            : base(remoteInstanceAccessToken)
        {
            IndexerPath= indexerPath;
        }

        /// <summary>
        /// Field number 78 identifies the path on the wire, so both ends must use the same number.
        /// </summary>
        [ProtoMember(78)]
        public string IndexerPath { get; set; }
    }
}
