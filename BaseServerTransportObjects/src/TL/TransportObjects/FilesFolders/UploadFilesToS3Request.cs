using ProtoBuf;

namespace BaseServer.TransportObjects.TL.TransportObjects.FilesFolders
{
    [ProtoContract]
    public class UploadFilesToS3Request : BaseAuthenticatedRequest
    {

        [ProtoMember(2)]
        public string[] EmailAddresses { get; set; }


        /// <summary>
        /// This is the fully qualifed list of files that the client to be uploaded to S3
        /// </summary>
        [ProtoMember(3)]
        public string[] Filelist { get; set; }

        [ProtoMember(4)]
        public bool BufferFlag { get; set; }

        [ProtoMember(5)]
        public string OptionalMessage { get; set; }


    }
}
