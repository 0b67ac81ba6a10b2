/*
 * Describes a stream about to be sent: its file name, its size and whether a hash should be
 * computed. The three-argument constructor sets all three together, and the parameterless one
 * leaves them null, 0 and false.
 */
using System.Security.Cryptography;
using ProtoBuf;

namespace BaseServer.TransportObjects.Operations.Streams
{
    [ProtoContract]
    public class StreamResponseMsg : BaseTransportObject
    {
        public StreamResponseMsg() { }

        public StreamResponseMsg(string filename, long filesize, bool computeHash)
        {
            Filename = filename;
            Filesize = filesize;
            ComputeHash = computeHash;
        }

        [ProtoMember(2)] 
        public string Filename { get; set; }
        
        /// <summary>
        /// Declared as long, so sizes above int.MaxValue (2,147,483,647) fit without overflow.
        /// </summary>
        [ProtoMember(3)] 
        public long Filesize { get; set; }

        /// <summary>
        /// Set if the stream should compute a hash.
        /// </summary>
        [ProtoMember(4)] 
        public bool ComputeHash { get; set; }
    }
}
