/*
 * Requests deletion of nodes given by path, with a flag that chooses the recycling bin.
 */
using ProtoBuf;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.FilesFolders
{
    [ProtoContract]
    public class DeleteFilesFoldersRequest : BaseAuthenticatedRequest
    {
        public DeleteFilesFoldersRequest()
        {
            MoveToRecyclingBin = true;
        }

        public DeleteFilesFoldersRequest(RemoteInstanceAccessToken remoteInstanceAccessToken, string[] nodePaths, bool moveToRecyclingBin)
            :base(remoteInstanceAccessToken)
        {
            this.NodePaths = nodePaths;
            this.MoveToRecyclingBin = moveToRecyclingBin;
        }

        #region properties

        [ProtoMember(2)]
        public string[] NodePaths { get; set; }

        /// <summary>
        /// IsRequired makes protobuf-net write false as well. If false were omitted as a default
        /// value, the receiver, built through the constructor that sets true, would read true.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public bool MoveToRecyclingBin { get; set; }

        #endregion
    }
}
