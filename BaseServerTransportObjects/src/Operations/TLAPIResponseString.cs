/*
 * Adds a single string outcome at protobuf field 1, and no constructor sets it.
 */
using ProtoBuf;
using SharedClasses.Exceptions;

namespace BaseServer.TransportObjects.Operations
{
    [ProtoContract]
    public class TLAPIResponseString : TLAPIResponse 
    {
        public TLAPIResponseString() {}

        [ProtoMember(1)]
        public string OperationResult { get; set; }         
    }
}
