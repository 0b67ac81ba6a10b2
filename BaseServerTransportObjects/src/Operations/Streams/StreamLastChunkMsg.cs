/*
 * Marks the final chunk of a stream with the overall file length. The optional Adler32Checksum is
 * not set by either constructor, so it stays null unless a caller assigns it.
 */
using ProtoBuf;

namespace BaseServer.TransportObjects.Operations.Streams
{
    [ProtoContract]
    public class StreamLastChunkMsg : StreamTransportMsg
    {
        public StreamLastChunkMsg() { }

        public StreamLastChunkMsg(int chunkID, long overallFileLength) : base(chunkID)
        {
            OverallFileLength = overallFileLength;
        }

        [ProtoMember(2)] 
        public long OverallFileLength { get; set; }

        [ProtoMember(5)]
        public int? Adler32Checksum { get; set; }
    }
}
