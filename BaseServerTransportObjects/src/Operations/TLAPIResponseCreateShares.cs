/*
 * Returns the overall result of a share creation together with an array of TLAPIResult codes. The
 * constructors that take no array leave UserResults null, and the parameterless one also skips any
 * base result argument.
 */
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;

namespace BaseServer.TransportObjects.Operations
{
    [ProtoContract]
    public class TLAPIResponseCreateShares : TLAPIResponse
    {
        public TLAPIResponseCreateShares() { }

        public TLAPIResponseCreateShares(TLAPIResult result, TLAPIResult[] userResults) : base(result)
        {
            UserResults = userResults;
        }

        public TLAPIResponseCreateShares(TLAPIResult result) : base(result) {}

        public TLAPIResponseCreateShares(TLAPIResult result, string message) : base(result, message) {}

        [ProtoMember(1)]
        public TLAPIResult[] UserResults { get; set; }         
    }
}
