/*
 * Base for system messages. Protobuf-net tags ApplicationVersion as subtype 1 and
 * ApplicationVersionRequest as subtype 2.
 */
using ProtoBuf;
namespace BaseServer.TransportObjects.System
{
    [ProtoContract]
    [ProtoInclude(1, typeof(ApplicationVersion))]
    [ProtoInclude(2, typeof(ApplicationVersionRequest))]
    public class BaseSystemObject : BaseTransportObject
    {       
        
    }
}
