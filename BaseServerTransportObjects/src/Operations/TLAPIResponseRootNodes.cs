/*
 * Returns a map from Guid to GeneralInstanceSharesResponseInstance. The class is marked for
 * DataContract and for protobuf, so RootNodeList travels under either serializer.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Runtime.Serialization;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User;

namespace BaseServer.TransportObjects.Operations
{
    [Serializable]
    [DataContract]
    [ProtoContract]
    public class TLAPIResponseRootNodes : TLAPIResponse
    {
        public TLAPIResponseRootNodes() { }

        public TLAPIResponseRootNodes(TLAPIResult result) : base(result) { }

        /// <summary>
        /// Both parameters are optional, yet a call with only a result binds to the one-argument
        /// overload, because C# prefers the candidate that needs no default arguments. That call
        /// passes no message to the base.
        /// </summary>
        public TLAPIResponseRootNodes(TLAPIResult result, string message = null, Dictionary<Guid, GeneralInstanceSharesResponseInstance> rootNodeList = null) : base(result, message)
        {
            RootNodeList = rootNodeList;
        }

        /// <summary>
        /// Contains a list of returned root nodes of the response
        /// </summary>
        [DataMember]
        [ProtoMember(1)]
        public Dictionary<Guid, GeneralInstanceSharesResponseInstance> RootNodeList { get; set; }
    }
}
