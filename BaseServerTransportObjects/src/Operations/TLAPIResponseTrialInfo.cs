/*
 * Reports trial state as two flags and a token string.
 */
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;

namespace BaseServer.TransportObjects.Operations
{
    [ProtoContract]
    public class TLAPIResponseTrialInfo : TLAPIResponse
    {
        /// <summary>
        /// Starts as Success with a null message. Both flags stay false and the token stays null
        /// until a caller sets them.
        /// </summary>
        public TLAPIResponseTrialInfo() : base(TLAPIResult.Success, null)
        {
        }

        [ProtoMember(1)]
        public bool NewTrialStarted { get; set; }

        [ProtoMember(2)]
        public bool AlreadyHadTrial { get; set; }

        [ProtoMember(3)]
        public string NewBrowserInstanceToken { get; set; }
    }
}
