/*
 * Carries the answer to an instance selection over protobuf: a success flag at field 1 and a
 * version string at field 2. The two-argument constructor sets both, and the parameterless one
 * leaves them false and null.
 */
using ProtoBuf;
using SharedClasses.Exceptions;
using SharedClasses.Extensions;

namespace BaseServer.TransportObjects.Operations.Connections
{
    [ProtoContract]
    public class TLSelectInstanceResponse : BaseTransportObject
    {
        public TLSelectInstanceResponse() { }

        public TLSelectInstanceResponse(bool tlSelectInstanceResult, string version)
        {
            TLSelectInstanceResult = tlSelectInstanceResult;
            Version = version;
        }

        [ProtoMember(1)] 
        public bool TLSelectInstanceResult { get; set; }      

        [ProtoMember(2)]
        public string Version { get; set; }
    }
}
