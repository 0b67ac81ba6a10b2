/*
 * Holds the state of file operations running on this instance, keyed by operation ID, and answers
 * state queries and user commands for any ID. Each ID carries the owning instance's GUID before a
 * slash. GetFileOperationState and FileOperationUserCommand parse that prefix and either read the
 * local dictionary or forward the call through CallOnRemoteInstanceIfConnected.
 * UpdateFileOperationState stores a new state object on each update and carries the last user
 * command over to it. Dictionary access is guarded by a lock on the dictionary itself.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using BaseServer.Core.SAL.Operations;
using BaseServer.Core.TL;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Transfers;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.Core.SAL.Operations
{
    internal class FileOperationsHelper
    {
        readonly Instance LocalInstance;

        /// <summary>
        /// Guarded by locking on itself. Entries are added or replaced here, never removed.
        /// </summary>
        Dictionary<string, SALFileOperationStateInternal> fileOperationStates = new Dictionary<string, SALFileOperationStateInternal>();
        /// <summary>
        /// Numeric part of generated IDs. It starts at 0, so the first ID ends in "/1".
        /// </summary>
        int CurrentFileOperationID;

        internal FileOperationsHelper(Instance instance)
        {
            LocalInstance = instance;
        }

        internal string GenerateNewFileOperationID()
        {
            // The "N" format gives 32 hex digits with no dashes and no slash, so splitting an ID
            // on '/' recovers the GUID as parts[0]. Interlocked.Increment gives concurrent callers
            // distinct numbers.
            string result = LocalInstance.InstanceID.ToString("N");
            int ops = Interlocked.Increment(ref CurrentFileOperationID);
            return String.Join("/", result, ops.ToString());
        }

        internal TLAPIResponseFileOpState GetFileOperationState(VerifiedAuthenticationToken authToken, string fileOperationId)
        {
            if (String.IsNullOrEmpty(fileOperationId))
            {
                Logging.LogError("FileOperationID is null.");
                return new TLAPIResponseFileOpState(TLAPIResult.INVALID_REQUEST);
            }
            // Text after the first slash is not checked. The full ID remains the dictionary key
            // and is passed unchanged to a remote instance.
            var parts = fileOperationId.Split('/');
            if (parts.Length < 2)
            {
                Logging.LogError("FileOperationState requested for non valid FileOperationID {0}", fileOperationId);
                return new TLAPIResponseFileOpState(TLAPIResult.INVALID_REQUEST);
            }
            var operationTargetInstanceId = parts[0];
            Guid OpTargetInstanceGuid;
            if (!Guid.TryParse(operationTargetInstanceId, out OpTargetInstanceGuid))
            {
                Logging.LogError("FileOperationState requested for non valid FileOperationID {0}", fileOperationId);
                return new TLAPIResponseFileOpState(TLAPIResult.INVALID_REQUEST);
            }
            if (OpTargetInstanceGuid == LocalInstance.InstanceID)
            {
                //Same Instance
                SALFileOperationStateInternal state = GetInternalFileOperationState(fileOperationId);
                // Builds the client view of the state. Message mirrors CurrentItem only while the
                // operation is in progress. The full failure map is exposed only once the request
                // is processed; before that, at most the last failure is shown as a single-entry
                // map.
                if (state != null)
                {
                    var newState = new TLAPIResponseFileOpState(state.Result, state.CurrentItem);
                    if (state.State == FileOpState.InProgress)
                    {
                        newState.Message = state.CurrentItem;
                    }
                    if (state.State == FileOpState.RequestProcessed)
                    {
                        newState.FailedNodes = state.FailedNodes;
                    }
                    else if (state.LastFailed != null)
                    {
                        newState.FailedNodes = new ConcurrentDictionary<string, TLAPIResult>();
                        newState.FailedNodes.TryAdd(state.LastFailed.Item1, state.LastFailed.Item2);
                    }
                    // Completed progress and progress on the current item are added, e.g. Progress
                    // 40 and CurrentProgress 5 are reported as 45.
                    newState.Progress = state.Progress + state.CurrentProgress;
                    newState.State = state.State;
                    newState.Command = state.Command;
                    newState.TotalNodes = state.TotalNodes;
                    // A NaN size is reported as 0.
                    if (!Double.IsNaN(state.CurrentItemSize))
                        newState.CurrentItemSize = state.CurrentItemSize;
                    else
                        newState.CurrentItemSize = 0;
                    return newState;
                }

                Logging.LogError("No FileOperationState for requested FileOperationID {0} found!", fileOperationId);
                return new TLAPIResponseFileOpState(TLAPIResult.FILE_OP_NOT_FOUND);
            }

            //Delegate to remote instance to get FileOpState
            return LocalInstance.CallOnRemoteInstanceIfConnected(
                OpTargetInstanceGuid,
                authToken,
                (tlApi, remoteInstanceAccessToken) => tlApi.FileOperationState(remoteInstanceAccessToken, fileOperationId)
                        );
        }

        internal void UpdateFileOperationState(string fileOperationID, SALFileOperationStateInternal state)
        {
            if (String.IsNullOrEmpty(fileOperationID))
            {
                Logging.LogError("FileOperationID is null.");
                return;
            }
            // Only the presence of a slash is checked here. The instance prefix is not parsed, so
            // the state is stored under whatever ID the caller passes.
            var separation = fileOperationID.IndexOf('/');
            if (separation < 0)
            {
                Logging.LogError("FileOperationState requested for non valid FileOperationID {0}", fileOperationID);
                return;
            }
            SALFileOperationStateInternal oldState;
            // Lookup and replacement happen under one lock. The nested lock in
            // GetInternalFileOperationState succeeds because a thread can re-enter a Monitor it
            // already holds.
            lock (fileOperationStates)
            {
                oldState = GetInternalFileOperationState(fileOperationID);
                fileOperationStates[fileOperationID] = state;
            }
            // The new state inherits the command of the state it replaces, so a command set
            // through FileOperationUserCommand is kept across state updates.
            if (oldState != null)
                state.Command = oldState.Command;
        }

        internal TLAPIResponse FileOperationUserCommand(VerifiedAuthenticationToken authToken, string fileOperationId, FileOpUserCommand command)
        {
            if (String.IsNullOrEmpty(fileOperationId))
            {
                Logging.LogError("FileOperationID is null.");
                return new TLAPIResponse(TLAPIResult.INVALID_REQUEST);
            }
            var parts = fileOperationId.Split('/');
            if (parts.Length < 2)
            {
                Logging.LogError("FileOperationState requested for non valid FileOperationID {0}", fileOperationId);
                return new TLAPIResponse(TLAPIResult.INVALID_REQUEST);
            }
            var operationTargetInstanceId = parts[0];
            Guid OpTargetInstanceGuid;
            if (!Guid.TryParse(operationTargetInstanceId, out OpTargetInstanceGuid))
            {
                Logging.LogError("FileOperationState requested for non valid FileOperationID {0}", fileOperationId);
                return new TLAPIResponse(TLAPIResult.INVALID_REQUEST);
            }
            if (OpTargetInstanceGuid == LocalInstance.InstanceID)
            {
                //Same Instance
                SALFileOperationStateInternal state = GetInternalFileOperationState(fileOperationId);
                if (state != null)
                {
                    // The command is written onto the stored state object, and
                    // UpdateFileOperationState copies it onto each later state.
                    state.Command = command;
                    return new TLAPIResponse(TLAPIResult.SUCCESS);
                }

                Logging.LogError("No FileOperationState for requested FileOperationID {0} found!", fileOperationId);
                return new TLAPIResponse(TLAPIResult.FILE_OP_NOT_FOUND);
            }

            //Delegate to remote instance
            return LocalInstance.CallOnRemoteInstanceIfConnected(
                OpTargetInstanceGuid,
                authToken,
                (tlApi, remoteInstanceAccessToken) => tlApi.FileOperationUserCommand(remoteInstanceAccessToken, fileOperationId, command)
                        );
        }

        internal SALFileOperationStateInternal GetInternalFileOperationState(string fileOperationID)
        {
            SALFileOperationStateInternal state;
            lock (fileOperationStates)
            {
                // Returns null for unknown IDs. A null ID makes TryGetValue throw
                // ArgumentNullException.
                if (fileOperationStates.TryGetValue(fileOperationID, out state))
                    return state;
            }
            return null;
        }
    }
}
