/*
 * Asks for the state of one file operation identified by a string ID. It is subclass tag 6 of
 * BaseAuthenticatedRequest and adds FileOperationID at tag 2 of its own level.
 */
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Operations
{
    [ProtoContract]
    public class SALFileOperationStateRequest : BaseAuthenticatedRequest
    {
        public SALFileOperationStateRequest() { }
        public SALFileOperationStateRequest(RemoteInstanceAccessToken remoteInstanceAccessToken, string fileOperationID)
            : base(remoteInstanceAccessToken)
        {
            this.FileOperationID = fileOperationID;
        }

        [ProtoMember(2)]
        public string FileOperationID { get; set; }
    }
}
