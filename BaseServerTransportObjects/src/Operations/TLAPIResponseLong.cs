/*
 * Adds a 64-bit numeric outcome to TLAPIResponse. Both argument-taking constructors forward the
 * result code, and optionally a message, to the base before storing the value.
 */
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;

namespace BaseServer.TransportObjects.Operations
{
    [ProtoContract]
    public class TLAPIResponseLong : TLAPIResponse
    {
        /// <summary>
        /// OperationResult stays 0 here and no base result is passed.
        /// </summary>
        public TLAPIResponseLong() { }

        public TLAPIResponseLong(TLAPIResult result, long operationResult) : base(result)
        {
            OperationResult = operationResult;
        }

        public TLAPIResponseLong(TLAPIResult result, long operationResult, string message) : base(result, message)
        {
            OperationResult = operationResult;
        }
        
        [ProtoMember(1)]
        public long OperationResult { get; set; }         
    }
}
