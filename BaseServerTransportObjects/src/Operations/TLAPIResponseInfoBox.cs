/*
 * A TLAPIResponse subtype with no members of its own and no ProtoContract attribute.
 */
using ProtoBuf;
using SharedClasses.Exceptions;
using SharedClasses.Defines;

namespace BaseServer.TransportObjects.Operations
{
    public class TLAPIResponseInfoBox : TLAPIResponse
    {
        public TLAPIResponseInfoBox() {}
    }
}
