/*
 * Wraps a sequence of Share objects in a TLAPIResponse, so a share listing travels with its result
 * code.
 */
using System.Collections.Generic;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;

namespace BaseServer.TransportObjects.Operations.Shares
{
    [ProtoContract]
    public class TLAPIResponseShares : TLAPIResponse
    {
        /// <summary>
        /// Defaults the result to Success, so a response built without arguments reports success
        /// with a null ResultList.
        /// </summary>
        public TLAPIResponseShares() : base(TLAPIResult.Success) {}

        public TLAPIResponseShares(TLAPIResult result) : base(result) {}

        public TLAPIResponseShares(TLAPIResult result, IEnumerable<Share> list) : base(result)
        {
            ResultList = list;
        }
        
        [ProtoMember(1)]
        public IEnumerable<Share> ResultList { get; set; }         
    }
}
