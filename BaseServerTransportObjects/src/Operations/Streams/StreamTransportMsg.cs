/*
 * Base for stream messages. Protobuf-net writes subtype tag 1 for StreamContentChunk and tag 2 for
 * StreamLastChunkMsg.
 */
using ProtoBuf;

namespace BaseServer.TransportObjects.Operations.Streams
{
    [ProtoContract]
    [ProtoInclude(1, typeof(StreamContentChunk))]
    [ProtoInclude(2, typeof(StreamLastChunkMsg))]
    public class StreamTransportMsg : BaseTransportObject
    {
        public StreamTransportMsg() { }

        public StreamTransportMsg(int chunkID)
        {
            ChunkID = chunkID;             
        }

        /// <summary>
        /// Tag 3 stays clear of include tags 1 and 2, which share this type's field numbers on the
        /// wire.
        /// </summary>
        [ProtoMember(3)]
        public int ChunkID { get; set; }
    }
}
