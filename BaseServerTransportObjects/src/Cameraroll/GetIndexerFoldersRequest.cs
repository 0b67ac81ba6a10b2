/*
 * Holds two protobuf contracts: an authenticated request that names one target instance by Guid,
 * and, in the Operations namespace, a response that extends TLAPIResponse with a list of strings.
 * The response's constructors pass the result, and optionally a message, straight to the base,
 * leaving StringList null until it is assigned or deserialized.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.Cameraroll
{
    [ProtoContract]
    public class GetIndexerFoldersRequest : BaseAuthenticatedRequest
    {
        public GetIndexerFoldersRequest()
        {
        }

        public GetIndexerFoldersRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,Guid targetInstanceId)
            : base(remoteInstanceAccessToken)
        {
            InstanceID = targetInstanceId;
        }

        [ProtoMember(78)]
        public Guid InstanceID { get; set; }
    }
}

namespace BaseServer.TransportObjects.Operations
{
    [ProtoContract]
    public class TLAPIResponseStringList : TLAPIResponse
    {
        public TLAPIResponseStringList()
            : base() { }

        public TLAPIResponseStringList(SharedClasses.Defines.TLAPIResult result)
            : base(result)
        { }

        public TLAPIResponseStringList(SharedClasses.Defines.TLAPIResult result, String message)
            : base(result, message)
        {
        }

        /// <summary>
        /// Typed as IEnumerable so any sequence can be assigned; it travels as field 1.
        /// </summary>
        [ProtoMember(1)]
        public IEnumerable<String> StringList { get; set; }
    }
}
