/*
 * Marks a message as carrying no stream, a following chunk, the last chunk, or stream info.
 */
namespace BaseServer.Core.TL
{
    public enum TLStreamType
    {
        NoStream = 0,
        FollowingChunks = 1,
        LastChunk = 2,
        StreamInfo = 3,
    }
}
