using System.Collections.Concurrent;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;

namespace BaseServer.TransportObjects.Operations.Transfers
{
    /// <summary>
    /// Contains progress and failed nodes of an AsyncFileOperation
    /// </summary>
    [ProtoContract]
    public class TLAPIResponseFileOpState : TLAPIResponse
    {
        public TLAPIResponseFileOpState()
        {
            FailedNodes = new ConcurrentDictionary<string, TLAPIResult>();
        }

        public TLAPIResponseFileOpState(TLAPIResult result) : base(result)
        {
            FailedNodes = new ConcurrentDictionary<string, TLAPIResult>();
        }

        public TLAPIResponseFileOpState(TLAPIResult result, string message) : base(result, message)
        {
            FailedNodes = new ConcurrentDictionary<string, TLAPIResult>();
        }

        /// <summary>
        /// Progress in percent
        /// </summary>
        [ProtoMember(1)]
        public double Progress { get; set; }

        [ProtoMember(4)]
        public ConcurrentDictionary<string, TLAPIResult> FailedNodes { get; set; }

        [ProtoMember(6)]
        public int _state { get; set; }

        [ProtoIgnore]
        public FileOpState State
        {
            get
            {
                try
                {
                    return (FileOpState) _state;
                }
                catch (global::System.InvalidCastException)
                {
                    return FileOpState.None;
                }
            }
            set
            {
                _state = (int)value;
            }
        }

        [ProtoMember(7)]
        public int _command { get; set; }

        /// <summary>
        /// Overall amount of nodes this async operation has.
        /// It might increase during the operation for example:
        /// moving a folder which containes another folder
        /// </summary>
        [ProtoMember(8)]
        public int TotalNodes { get; set; }
        
        [ProtoIgnore]
        public FileOpUserCommand Command
        {
            get
            {
                try
                {
                    return (FileOpUserCommand)_command;
                }
                catch (global::System.InvalidCastException)
                {
                    return FileOpUserCommand.None;
                }
            }
            set
            {
                _command = (int)value;
            }
        }

        /// <summary>
        /// Returns the current file size (in bytes) being worked on.
        /// Consider this to be non-definite.
        /// </summary>
        [ProtoMember(9)]
        public double? CurrentItemSize { get; set; }
    }
}
