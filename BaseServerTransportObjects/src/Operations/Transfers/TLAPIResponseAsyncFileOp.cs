using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;

namespace BaseServer.TransportObjects.Operations.Transfers
{
    /// <summary>
    /// This response is answer to a [Copy/Move/Delete/Other]Async operation
    /// </summary>
    [ProtoContract]
    public class TLAPIResponseAsyncFileOp : TLAPIResponse
    {
        public TLAPIResponseAsyncFileOp() { }

        public TLAPIResponseAsyncFileOp(TLAPIResult result) : base(result) {}

        public TLAPIResponseAsyncFileOp(TLAPIResult result, string fileOperationId) : base(result)
        {
            FileOperationID = fileOperationId;
        }       

        /// <summary>
        /// Identification of file operation in order to query the state of an operation
        /// </summary>
        [ProtoMember(1)]
        public string FileOperationID { get; set; }
    }
}
