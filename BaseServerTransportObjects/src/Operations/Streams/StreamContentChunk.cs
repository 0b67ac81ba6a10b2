/*
 * Carries one chunk of a stream's bytes at field 2. The StreamTransportMsg base stores the chunk
 * number at field 3.
 */
using ProtoBuf;

namespace BaseServer.TransportObjects.Operations.Streams
{
    [ProtoContract]
    public class StreamContentChunk : StreamTransportMsg
    {
        public StreamContentChunk() { }

        public StreamContentChunk(int chunkID, byte[] content) : base (chunkID)
        {
            Content = content;
        }

        [ProtoMember(2)]
        public byte[] Content { get; set; }
    }
}
