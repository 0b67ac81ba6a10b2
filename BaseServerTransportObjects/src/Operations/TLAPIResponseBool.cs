/*
 * Adds a boolean outcome to TLAPIResponse. Each overload passes the result code, and optionally a
 * message, to the base before storing the flag.
 */
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;

namespace BaseServer.TransportObjects.Operations
{
    [ProtoContract]
    public class TLAPIResponseBool : TLAPIResponse
    {
        public TLAPIResponseBool() { }

        /// <summary>
        /// Leaves OperationResult at false, so only the result code is meaningful for responses
        /// built this way.
        /// </summary>
        public TLAPIResponseBool(TLAPIResult result) : base(result) {}

        public TLAPIResponseBool(TLAPIResult result, bool operationResult) : base(result)
        {
            OperationResult = operationResult;
        }

        public TLAPIResponseBool(TLAPIResult result, bool operationResult, string message) : base(result, message)
        {
            OperationResult = operationResult;
        }
        
        /// <summary>
        /// True, if operation was successful
        /// </summary>
        [ProtoMember(1)]
        public bool OperationResult { get; set; }         
    }
}
