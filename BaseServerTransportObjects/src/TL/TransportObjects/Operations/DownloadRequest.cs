/*
 * Requests a download of several paths, with a flat-zip flag and a parent path.
 */
using System.Collections.Generic;
using ProtoBuf;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Operations
{
    [ProtoContract]
    public class DownloadRequest : BaseAuthenticatedRequest
    {
        public DownloadRequest(){}
        /// <summary>
        /// Paths is stored by reference and not copied, so a lazily evaluated sequence is
        /// enumerated only when the request is serialized.
        /// </summary>
        public DownloadRequest(RemoteInstanceAccessToken remoteInstanceAccessToken, IEnumerable<string> paths, bool flatZip, string parentPath):base(remoteInstanceAccessToken)
        {
            Paths = paths;
            FlatZip = flatZip;
            ParentPath = parentPath;
        }

        [ProtoMember(2)]
        public IEnumerable<string> Paths { get; set; }

        [ProtoMember(3)]
        public bool FlatZip { get; set; }

        [ProtoMember(4)]
        public string ParentPath { get; set; }
    }
}
