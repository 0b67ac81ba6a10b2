/*
 * Tracks a file operation's progress and outcome for clients. This covers the lifecycle state,
 * user command, current item, the sets of completed and failed nodes, and the final result.
 * Operations record outcomes through AddCompletedNode and AddFailedNode, can be cancelled with
 * CancelOperation, and end with SetDone, which derives Result and sets State to Done. Subclasses
 * supply the current item size and overall progress.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using BaseServer.TransportObjects.Operations.Transfers;
using SharedClasses;
using SharedClasses.Defines;
using Tuple = System.Tuple;

namespace BaseServer.Core.SAL
{

    public abstract class SALFileOperationStateInternal
    {
        internal SALFileOperationStateInternal()
        {
            Command = FileOpUserCommand.None;
            State = FileOpState.Started; // state read by client
            Result = TLAPIResult.OK;
            FailedNodes = new ConcurrentDictionary<string, TLAPIResult>();
            CompletedNodes = new ConcurrentBag<string>();
            CurrentItem = string.Empty;
            CurrentItemSize = 0;
            TotalNodes = 0;
        }

        public FileOpState State { get; internal set; }

        public FileOpUserCommand Command { get; internal set; }

        public string CurrentItem { get; internal set; }

        public double CurrentProgress { get; set; }

        public int TotalNodes { get; set; }

        public TLAPIResult Result { get; internal set; }

        public ConcurrentDictionary<string, TLAPIResult> FailedNodes { get; internal set; }

        public ConcurrentBag<string> CompletedNodes { get; internal set; }

        public Tuple<string, TLAPIResult> LastFailed { get; internal set; }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal void SetDone()
        {
                // Result precedence is: cancelled, then error, then no failures (OK), then no
                // completions (all failed), then partial. For example, 3 completed and 1 failed
                // give Some_Operations_Completed_Successfully. A cancelled operation stays
                // cancelled even if every node completed.
                if (State == FileOpState.Cancelled)
                {
                    Result = TLAPIResult.Operation_Cancelled;
                }
                else if (State == FileOpState.Error)
                {
                    Result = TLAPIResult.Additional_Error_Info_Available;
                }
                else if (FailedNodes.Count == 0)
                {
                    Result = TLAPIResult.OK;
                }
                else if (CompletedNodes.Count == 0)
                {
                    Result = TLAPIResult.All_Operations_Failed;
                }
                else
                {
                    Result = TLAPIResult.Some_Operations_Completed_Successfully;
                }

                State = FileOpState.Done;
        }

        internal void AddFailedNode(string nodePath, TLAPIResult reason)
        {
            // TryAdd keeps the first reason recorded for a path, but LastFailed is always updated
            // to the latest call.
            FailedNodes.TryAdd(nodePath, reason);
            LastFailed = new Tuple<string, TLAPIResult>(nodePath, reason);
        }

        internal void AddCompletedNode(string nodePath)
        {
            CompletedNodes.Add(nodePath);
        }

        internal void CancelOperation()
        {
            // Only State changes here; SetDone later turns it into Operation_Cancelled.
            State = FileOpState.Cancelled;
        }

        public abstract double CurrentItemSize { get; set; }

        public abstract double Progress { get; }
    }
}
