/*
 * Wraps one remote copy or move job for the UI, exposing Title, Detail, Progress, PercentComplete
 * and IsRunning with change notifications so bound views stay current. Wait drives the job: it
 * starts it through StartFileOpAsync, keeps the returned id in fileOperationId, then polls the
 * server about once or twice a second. Each state it gets back updates Detail and Progress and may
 * show a prompt that sends a user command back. Server calls run through Task.Run, and every call
 * that needs the id (state, retry, overwrite, rename, skip, cancel) must follow Wait's start step,
 * since the id is only set there.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BaseServer.Core;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Transfers;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using MobileInterfaces;
using Newtonsoft.Json;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.DependencyResolver;
using SharedClasses.Properties;

namespace Mobile.UserSession
{
    class FileOperationWrapper : INotifyPropertyChanged, IFileOperationState
    {
        /// <summary>
        /// Backing fields raise PropertyChanged only when their value actually changes.
        /// </summary>
        private string _detail;
        private string _title;
        /// <summary>
        /// Starts true, so a newly built wrapper counts as running before Wait is even called; only
        /// Wait and a successful cancel set it to false.
        /// </summary>
        private bool _isRunning = true;
        /// <summary>
        /// NaN means no progress reported yet; PercentComplete shows "0%" for it, and the Progress
        /// setter treats it as a separate state rather than a number.
        /// </summary>
        private double _progress = double.NaN;
        /// <summary>
        /// Smallest change in Progress that raises a notification, so 0.5 followed by 0.50005
        /// notifies nothing.
        /// </summary>
        private const double EPSILON = 0.0001;

        /// <summary>
        /// Nodes to copy or move; their Ids go to the server and their Titles go into the title
        /// text.
        /// </summary>
        private readonly FolderFileNodeViewModel[] srcNodes;
        private readonly FolderFileNodeViewModel destNode;
        private readonly bool move;
        private Session session;
        /// <summary>
        /// Null until StartFileOpAsync succeeds inside Wait.
        /// </summary>
        private string fileOperationId;

        public FileOperationWrapper(Session session, int fileOperationIndex, FolderFileNodeViewModel[] srcNodes,
            FolderFileNodeViewModel destNode, bool move)
        {
            // Starts as false, and Wait sets it to true when the job fails or an error dialog is
            // shown.
            HasErrorOccured = false;
            this.session = session;
            FileOperationIndex = fileOperationIndex;
            this.srcNodes = srcNodes;
            this.destNode = destNode;
            this.move = move;
            // GetTitle reads move, srcNodes and destNode, so it must run after they are assigned.
            Title = GetTitle();
            // Passing null shows the initial "collecting files" text with "..." as its
            // placeholder.
            SetDetailText(null);
        }

        public bool HasErrorOccured { get; set; }
        internal int FileOperationIndex { get; private set; }

        public bool IsRunning
        {
            get { return _isRunning; }
            private set
            {
                if (value != _isRunning)
                {
                    _isRunning = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Formats Progress, read as a fraction from 0 to 1, with one decimal in the current
        /// culture, so 0.1234 gives "12.3%".
        /// </summary>
        public string PercentComplete
        {
            get
            {
                if (Double.IsNaN(Progress))
                    return "0%";
                return String.Format("{0}%", (100.0 * Progress).ToString("F1"));
            }
        }

        public string Detail
        {
            get { return _detail; }
            private set
            {
                if (value != _detail)
                {
                    _detail = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Title
        {
            get { return _title; }
            private set
            {
                if (value != _title)
                {
                    _title = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Copies the handler to a local first, so a subscriber removed between the null check and
        /// the call cannot cause a null call.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Setting the value also raises PercentComplete, because that text is derived from it.
        /// </summary>
        public double Progress
        {
            get { return _progress; }
            private set
            {
                // because of rounding errors in calculation, the following check is required
                if (Double.IsNaN(value))
                {
                    // Going from a number to NaN always notifies, and NaN to NaN never does.
                    if (!Double.IsNaN(_progress))
                    {
                        _progress = value;
                        NotifyPropertyChanged();
                        NotifyPropertyChanged("PercentComplete");
                    }
                }
                else
                {
                    // Going from NaN to a number always notifies; after that, only changes larger
                    // than EPSILON count.
                    if (Double.IsNaN(_progress))
                    {
                        if (!Double.IsNaN(value))
                        {
                            _progress = value;
                            NotifyPropertyChanged();
                            NotifyPropertyChanged("PercentComplete");
                        }
                    }
                    else if (Math.Abs(value - _progress) > EPSILON)
                    {
                        _progress = value;
                        NotifyPropertyChanged();
                        NotifyPropertyChanged("PercentComplete");
                    }
                }
            }
        }

        /// <summary>
        /// With the untranslated templates, one source node gives "Copying 'a.txt' to 'Dest'", and
        /// three give "Copying 3 elements to 'Dest'".
        /// </summary>
        private string GetTitle()
        {
            String operation = move ? Properties.TranslationGetter.Get("Moving {0} to '{1}'")
                : Properties.TranslationGetter.Get("Copying {0} to '{1}'");

            String singleNodeName;
            if (srcNodes.Length == 1)
            {
                singleNodeName = String.Format("'{0}'", srcNodes[0].Title);
            }
            else
            {
                singleNodeName = String.Format(Properties.TranslationGetter.Get("{0} elements"), srcNodes.Length);
            }
            operation = String.Format(operation, singleNodeName, destNode.Title);
            return operation;
        }

        /// <summary>
        /// Branches are tested in order, so any state with TotalNodes of 0 still shows the
        /// collecting text, even Canceled or Completed. An InProgress state with an empty Message,
        /// and every error state, leave Detail as it was.
        /// </summary>
        private void SetDetailText(TLAPIResponseFileOpState fileOpState)
        {
            if (fileOpState == null)
            {
                Detail = String.Format(
                        Properties.TranslationGetter.Get("Collecting files ({0})..."),
                        "...");
            }
            else if (fileOpState.State ==
                     FileOpState.Initializing || fileOpState.TotalNodes == 0)
            {
                if (String.IsNullOrEmpty(fileOpState.Message))
                {
                    Detail = String.Format(
                        Properties.TranslationGetter.Get("Collecting files ({0})..."),
                        String.Empty);
                }
                else
                {
                    Detail = String.Format(
                        Properties.TranslationGetter.Get("Collecting files ({0})..."),
                        fileOpState.Message);
                }
            }
            else if (fileOpState.State == FileOpState.InProgress &&
                     !String.IsNullOrEmpty(fileOpState.Message) &&
                     fileOpState.TotalNodes > 0)
            {
                Detail = String.Format(
                    Properties.TranslationGetter.Get("{0}... ({1} files totally)"),
                    fileOpState.Message,
                    fileOpState.TotalNodes);
            }
            else if (fileOpState.State == FileOpState.Canceled)
            {
                Detail = Properties.TranslationGetter.Get("Canceled");
            }
            else if (fileOpState.State == FileOpState.Completed)
            {
                // A Completed state with failed nodes is shown as stopped rather than completed.
                if (fileOpState.FailedNodes.Count == 0)
                {
                    Detail = Properties.TranslationGetter.Get("Completed");
                }
                else
                {
                    Detail = String.Format(
                        Properties.TranslationGetter.Get("Stopped, {0} elements failed"),
                        fileOpState.FailedNodes.Count);
                }
            }
        }

        /// <summary>
        /// Any non-null response counts as canceled unless its Result is UnknownError. Exceptions during the
        /// send come back here as an UnknownError response, not as null. It sends fileOperationId
        /// as it stands, so it relies on Wait having started the job first.
        /// </summary>
        internal async Task<bool> CancelFileOperationAsync()
        {
            Logging.LogInfo("CancelFileOperationAsync for operation {0}.", fileOperationId);
            var response = await FileOperationUserCommandAsync(FileOpUserCommand.Cancel);
            if (response != null && response.Result != TLAPIResult.UnknownError)
            {
                Logging.LogInfo("Operation {0} was canceled: {1}",
                    fileOperationId, response.Result);
                IsRunning = false;
                return true;
            }
            else
            {
                Logging.LogInfo("Operation {0} could not be canceled.",
                    fileOperationId);
                return false;
            }
        }

        /// <summary>
        /// Runs the server call on the thread pool and turns any exception into an UnknownError
        /// response, so callers never see the exception itself.
        /// </summary>
        private Task<TLAPIResponse> FileOperationUserCommandAsync(FileOpUserCommand cmd)
        {
            return Task.Run(() =>
            {
                try
                {
                    return session.LocalInstance.FileOperationUserCommand(
                        session.BrowserInstanceToken,
                        fileOperationId, cmd);
                }
                catch (Exception e)
                {
                    Logging.LogError("Error sending cancel request: " + e);

                    // error with comunication -> return default
                    return new TLAPIResponse(TLAPIResult.UnknownError, e.Message);
                }
            });
        }

        /// <summary>
        /// Returns only after the job reaches a final state, fails, or could not be started;
        /// IsRunning goes false on every one of these paths.
        /// </summary>
        internal async Task Wait()
        {
            fileOperationId = await StartFileOpAsync();
            // Start failures have already been shown to the user by StartFileOpAsync, so this only
            // stops the wrapper.
            if (String.IsNullOrEmpty(fileOperationId))
            {
                IsRunning = false;
                return;
            }

            bool abortLoop = false;
            while (!abortLoop)
            {
                // Waits one second before every poll, and Wait waits another second after each
                // poll that does not end the loop.
                await Task.Delay(1000);
                TLAPIResponseFileOpState response;
                try
                {
                    response = await GetFileOperationStateAsync();
                }
                catch (Exception e)
                {
                    Logging.LogError("Error getting file operation state: " + e);
                    DependencyResolver.Resolver.Resolve<IMessageDialog>()
                        .Display(Properties.TranslationGetter.Get("Error"), e.Message);
                    HasErrorOccured = true;
                    abortLoop = true;
                    continue;
                }
                // A null state is skipped and polled again after the next delay.
                if (response == null)
                    continue;
                SetDetailText(response);
                Progress = response.Progress;
                // Retried at once without asking the user.
                if (response.State == FileOpState.NodeExistsError)
                {
                    await FileOperationUserCommandAsync(FileOpUserCommand.Retry);
                }
                else if (response.State == FileOpState.DirectoryAlreadyExists ||
                         response.State == FileOpState.DirectoryReadOnlyError ||
                         response.State == FileOpState.DirectoryIsLockedError ||
                         response.State == FileOpState.DirectoryIOError)
                {
                    string msgFolderExists =
                        String.Format(Properties.TranslationGetter.Get("Folder '{0}' exists"), response.Message);
                    string folderExistsAct = await
                        DependencyResolver.Resolver.Resolve<IActionSheetDialog>()
                            .DisplayActionSheetAsync(msgFolderExists,
                                new[]
                                {
                                    Properties.TranslationGetter.Get("Merge all folders"),
                                    Properties.TranslationGetter.Get("Rename all new folders"),
                                    Properties.TranslationGetter.Get("Skip all existing folders")
                                });
                    // The chosen label is compared with the same translated strings, so any other
                    // return value, for example a dismissed sheet, becomes Skip.
                    if (folderExistsAct == Properties.TranslationGetter.Get("Merge all folders"))
                    {
                        await FileOperationUserCommandAsync(FileOpUserCommand.Overwrite);
                    }
                    else if (folderExistsAct == Properties.TranslationGetter.Get("Rename all new folders"))
                    {
                        await FileOperationUserCommandAsync(FileOpUserCommand.Rename);
                    }
                    else
                    {
                        await FileOperationUserCommandAsync(FileOpUserCommand.Skip);
                    }
                }
                else if (response.State == FileOpState.FileAlreadyExists ||
                         response.State == FileOpState.ReadOnlyError ||
                         response.State == FileOpState.FileIsLockedError ||
                         response.State == FileOpState.IOError)
                {
                    // Shown for locked, read-only and I/O errors as well as for an existing file,
                    // always with the same "exists" text and choices.
                    string msgFileExists =
                        String.Format(Properties.TranslationGetter.Get("File '{0}' exists"), response.Message);
                    string fileExistsAction =
                        await
                            DependencyResolver.Resolver.Resolve<IActionSheetDialog>()
                                .DisplayActionSheetAsync(msgFileExists,
                                    new[]
                                    {
                                        Properties.TranslationGetter.Get("Keep both"),
                                        Properties.TranslationGetter.Get("Overwrite all existing files"),
                                        Properties.TranslationGetter.Get("Skip all existing files")
                                    });

                    if (fileExistsAction == Properties.TranslationGetter.Get("Overwrite all existing files"))
                    {
                        await FileOperationUserCommandAsync(FileOpUserCommand.Overwrite);
                    }
                    else if (fileExistsAction == Properties.TranslationGetter.Get("Keep both"))
                    {
                        await FileOperationUserCommandAsync(FileOpUserCommand.Rename);
                    }
                    else
                    {
                        await FileOperationUserCommandAsync(FileOpUserCommand.Skip);
                    }
                }
                else if (response.State == FileOpState.None ||
                         response.State == FileOpState.Initializing)
                {
                    // continue displaying the progress
                }
                else if (response.State == FileOpState.Canceled)
                {
                    DependencyResolver.Resolver.Resolve<IToast>()
                        .ShowCenteredToast(Properties.TranslationGetter.Get("The file operation was canceled"));

                    abortLoop = true;
                }
                else if (response.State == FileOpState.TimedOut)
                {
                    DependencyResolver.Resolver.Resolve<IToast>()
                        .ShowCenteredToast(Properties.TranslationGetter.Get("The file operation timed out"));

                    abortLoop = true;
                }
                else if (response.State == FileOpState.Completed)
                {
                    // Completed ends the loop even when nodes failed; in that case the error flag
                    // is set and a summary dialog names the failed count.
                    abortLoop = true;
                    if (response.FailedNodes.Count > 0)
                    {
                        HasErrorOccured = true;
                        DependencyResolver.Resolver.Resolve<IMessageDialog>()
                            .Display(
                                Properties.TranslationGetter.Get("Error"),
                                String.Format(
                                    Properties.TranslationGetter.Get("File operation stopped, {0} elements failed"),
                                    response.FailedNodes.Count));
                    }
                }
                else if (response.State != FileOpState.InProgress)
                {
                    Logging.LogInfo(response.State + " : " + response.Message);
                }
                Logging.LogDebug(response.State + " : " + response.Message);
                if (!abortLoop)
                {
                    await Task.Delay(1000);
                }
                // Checked after the state handling, so a non-success result ends the loop whatever
                // state came with it.
                if (response.Result != TLAPIResult.Success)
                {
                    abortLoop = true;
                    /* prevent error "No active file operation with id ...". This error might
                     * occur after recycling which does a get, copy and delete.
                     */
                    if (response.Result == TLAPIResult.CopyDescendantOfSourceError)
                    {
                        // With abortLoop already true, this continue leaves the loop without the
                        // error dialog and without setting HasErrorOccured.
                        continue;
                    }
                    DependencyResolver.Resolver.Resolve<IMessageDialog>().
                        Display(
                        Properties.TranslationGetter.Get("Error"),
                        response.Message);
                    HasErrorOccured = true;
                }
            }
            // Progress jumps to 100% only when no error was flagged; a canceled or timed-out job
            // also reaches this line.
            if (!HasErrorOccured)
                Progress = 1.0;
            IsRunning = false;
        }

        /// <summary>
        /// Returns the new operation id, or shows one error dialog and returns null. A non-empty
        /// server Message takes precedence over the UnableMoveError text, and a null response gives
        /// "Unknown error".
        /// </summary>
        private async Task<string> StartFileOpAsync()
        {
            var sRes = new string[srcNodes.Length];
            for (var i = 0; i < srcNodes.Length; i++)
            {
                sRes[i] = srcNodes[i].Id;
            }
            TLAPIResponseAsyncFileOp asyncFOOp = null;
            if (move)
            {
                asyncFOOp = await MoveFileFolderAsync(sRes, destNode.Id);
            }
            else
            {
                asyncFOOp = await CopyFileFolderAsync(sRes, destNode.Id);
            }

            if (asyncFOOp != null && asyncFOOp.Result == TLAPIResult.Success)
            {
                return asyncFOOp.FileOperationID;
            }
            else if (asyncFOOp != null && !String.IsNullOrEmpty(asyncFOOp.Message))
            {
                DependencyResolver.Resolver.Resolve<IMessageDialog>()
                    .Display(Properties.TranslationGetter.Get("Error"),
                        asyncFOOp.Message);
            }
            else if (asyncFOOp != null && asyncFOOp.Result == TLAPIResult.UnableMoveError)
            {
                DependencyResolver.Resolver.Resolve<IMessageDialog>()
                    .Display(Properties.TranslationGetter.Get("Error"),
                        Properties.TranslationGetter.Get("Unable to move: target and source may not be identical."));
            }
            else
            {
                DependencyResolver.Resolver.Resolve<IMessageDialog>()
                    .Display(Properties.TranslationGetter.Get("Error"),
                        Properties.TranslationGetter.Get("Unknown error"));
            }
            return null;
        }

        /// <summary>
        /// The source paths go to the server as a JSON string, so this uses the
        /// MoveCopyFileFolderAsync form that takes a string, with true marking a move.
        /// </summary>
        private Task<TLAPIResponseAsyncFileOp> MoveFileFolderAsync(string[] srcPaths, string destPath)
        {
            return Task.Run(() =>
            {
                var localInstance = session.LocalInstance;
                // mantis 1960
                // It is not possible to serialize a string[], since "Error in deserializing body
                // of request message ..." will be returned during deserialization on the server.
                string serialized_srcPaths = JsonConvert.SerializeObject(srcPaths);
                return localInstance.MoveCopyFileFolderAsync(
                    session.BrowserInstanceToken,
                    serialized_srcPaths, // mantis 1960
                    destPath, true);
            });
        }

        /// <summary>
        /// Unlike the move path, the id array is passed directly and false marks a copy.
        /// </summary>
        private Task<TLAPIResponseAsyncFileOp> CopyFileFolderAsync(string[] srcPaths, string destPath)
        {
            return Task.Run(() =>
            {
                var localInstance = session.LocalInstance;
                return localInstance.MoveCopyFileFolderAsync(
                    session.BrowserInstanceToken,
                    srcPaths, destPath, false);
            });
        }

        /// <summary>
        /// The server call runs synchronously on a thread-pool thread, so awaiting it keeps the
        /// calling thread free between polls.
        /// </summary>
        private Task<TLAPIResponseFileOpState> GetFileOperationStateAsync()
        {
            return Task.Run(() =>
            {
                var localInstance = session.LocalInstance;
                return localInstance.GetFileOperationState(
                    session.BrowserInstanceToken,
                    fileOperationId);
            });
        }
    }
}
