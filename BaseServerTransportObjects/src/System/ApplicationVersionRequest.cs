/*
 * Empty request type, told apart only by its subtype tag 2 in BaseSystemObject.
 */
using ProtoBuf;

namespace BaseServer.TransportObjects.System
{
    [ProtoContract]
    public class ApplicationVersionRequest : BaseSystemObject
    {
        public ApplicationVersionRequest() {}
    }
}
