/*
 * Loads square icons and scaled images for storage nodes on thread-pool workers. Each load checks
 * the combined memory and disk cache first and downloads from the session's local instance on a
 * miss. Each public call pushes an IconRequest onto a shared stack and queues one worker; workers
 * pop requests newest-first and keep popping until the stack is empty. A per-instance counter,
 * guarded by a lock on its dictionary, caps how many requests run at once for the same instance.
 * Downloaded bytes go to the request's callback and are written to the cache on a separate work
 * item.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

using SharedClasses;
using BaseServer.Core.TL.Helper;
using BaseServer.Core.Extensions;
using BaseServer.TransportObjects.FilesFolders;
using Mobile.Cache;
using Mobile.Interfaces;

namespace Mobile.ImageLoader
{
    class FolderFileNodeIconLoader
    {
        private readonly ISession session;
        /// <summary>
        /// Upper bound on requests processed at the same time for one instance id. A worker that
        /// finds the count at this value puts its request back and exits.
        /// </summary>
        private const int MaxConcurrentReqsPerInstance = 4;

        private readonly CombinedMemAndDiskCache combinedMemAndDiskCache;

        /// <summary>
        /// A stack, so the most recently requested image is served first.
        /// </summary>
        private ConcurrentStack<IconRequest> requests = new ConcurrentStack<IconRequest>();
        /// <summary>
        /// Running-request counts per instance id, read and changed only inside
        /// lock(requestsRunning). An entry stays in the dictionary at zero after its requests
        /// finish.
        /// </summary>
        private volatile Dictionary<Guid, int> requestsRunning = new Dictionary<Guid, int>();

        public FolderFileNodeIconLoader(CombinedMemAndDiskCache combinedMemAndDiskCache, ISession session)
        {
            this.combinedMemAndDiskCache = combinedMemAndDiskCache;
            this.session = session;
        }

        /// <summary>
        /// The cancellation token is checked before the lookup and again before the callback, so a
        /// cancelled request may get no callback at all.
        /// </summary>
        internal void GetSquareIcon(string nodePath, int squareWidth, DateTime mtime, CancellationToken cancellationToken, Action<byte[], CancellationToken> callback)
        {
            var d = new IconRequest()
            {
                NodePath = nodePath,
                SquareIcon = true,
                Width = squareWidth,
                MTime = mtime,
                CancellationToken = cancellationToken,
                Callback = callback
            };

            requests.Push(d);
            // There is one work item per call, but a worker drains the whole stack, so a request
            // may be served by a worker queued for a different call.
            ThreadPool.QueueUserWorkItem(LoadImgRequest);
        }

        /// <summary>
        /// No cancellation token is set, so the callback gets default(CancellationToken), which is
        /// never cancelled, and the load always runs.
        /// </summary>
        internal void GetScaledImageFileRawData(string nodePath, int width, int height, DateTime updatedAt, Action<byte[], CancellationToken> callback)
        {
            var d = new IconRequest()
            {
                NodePath = nodePath,
                SquareIcon = false,
                Width = width,
                Height = height,
                MTime = updatedAt,
                Callback = callback
            };

            requests.Push(d);
            ThreadPool.QueueUserWorkItem(LoadImgRequest);
        }

        private void LoadImgRequest(object o)
        {
            IconRequest req;
            // The loop ends when the stack is empty or when the instance limit is reached.
            while (requests.TryPop(out req))
            {
                // The instance id derived from the node path chooses which counter limits this
                // request.
                Guid instanceId = FolderFileNode.InstanceIDFromNodePath(req.NodePath);
                lock (requestsRunning)
                {
                    if (!requestsRunning.ContainsKey(instanceId))
                    {
                        requestsRunning[instanceId] = 0;
                    }

                    // Example: with 4 requests for an instance already running, a fifth is pushed
                    // back and this worker exits without touching the counter. The request stays
                    // on the stack until a worker pops it.
                    if (requestsRunning[instanceId] >= MaxConcurrentReqsPerInstance)
                    {
                        requests.Push(req);
                        return;//worker will quit
                    }
                    requestsRunning[instanceId]++;
                }

                //process request
                try
                {
                if (req.SquareIcon)
                {
                    var iconData = LoadSquareIcon(req.NodePath, req.MTime, req.Width, req.CancellationToken);

                    // Null data or a cancelled token skips the callback silently.
                    if (iconData != null//may be null because of api error
                        && !req.CancellationToken.IsCancellationRequested)//perf
                    {
                        req.Callback(iconData, req.CancellationToken);
                    }
                }
                else
                {
                    var img = LoadScaledImage(req.NodePath, req.MTime, req.Width, req.Height);
                    // Null means the scaled image could not be loaded, and no callback is made.
                    if (img != null)
                    {
                        req.Callback(img, req.CancellationToken);
                    }
                }

                }
                catch (Exception ex)
                {
                    // Any exception, including one thrown by the callback, is logged here, and the
                    // loop moves on to the next request.
                    Logging.LogError($"Loading icon for {req.NodePath} failed: {ex}");
                }
                finally
                {
                    // The decrement sits in finally, so a failed request still frees its slot for
                    // the instance.
                    lock (requestsRunning)
                    {
                        requestsRunning[instanceId]--;
                    }
                }
            }
        }

        /// <summary>
        /// Returns cached bytes when present; otherwise it downloads the icon. It returns null if
        /// cancelled on entry, if the writer is null, if the result is not Success, or if
        /// DownloadTo fails; only the null-writer and non-Success cases are logged.
        /// </summary>
        private byte[] LoadSquareIcon(string fullNodePath, DateTime mtime, int width, CancellationToken cancellationToken)
        {
            if (!cancellationToken.IsCancellationRequested)
            {
                // Width is passed as both width and height, because the icon is square.
                string cacheId = CacheKeyFactory.KeyForFolderFileNodeIcon(fullNodePath, width, width, true, mtime);
                byte[] entry = combinedMemAndDiskCache.GetEntry(cacheId);
                if (entry != null)
                {
                    return entry;
                }

                var writer = session.LocalInstance.GetSquareIconStreamWriter(session.BrowserInstanceToken, fullNodePath, width, false);
                if (writer != null)
                {
                    if (writer.Result == SharedClasses.Defines.TLAPIResult.Success)
                    {
                        using (var ms = new MemoryStream())
                        {
                            if (writer.DownloadTo(ms))
                            {
                                byte[] data = ms.ToArray();
                                // The cache write runs on its own work item, so the caller gets
                                // the data without waiting for the disk write.
                                ThreadPool.QueueUserWorkItem(delegate (object _)
                                {
                                    combinedMemAndDiskCache.SetEntry(cacheId, data);
                                });

                                return data;
                            }
                        }
                    }
                    else
                    {
                        Logging.LogError($"GetSquareIconStreamWriter failed: result was {writer.Result}");

                    }
                }
                else
                {
                    Logging.LogError($"Loading square icon for {fullNodePath}: Instance.GetSquareIconStreamWriter returned null.");
                }
            }
            return null;
        }
        /// <summary>
        /// Follows the same cache-then-download path as LoadSquareIcon, but with separate width and
        /// height, no cancellation check and no logging. Any failure returns null.
        /// </summary>
        private byte[] LoadScaledImage(string nodePath, DateTime mtime, int width, int height)
        {
            string cacheId = CacheKeyFactory.KeyForFolderFileNodeIcon(nodePath, width, height, false, mtime);
            byte[] entry = combinedMemAndDiskCache.GetEntry(cacheId);
            if (entry != null)
            {
                return entry;
            }

            var writer = session.LocalInstance.ScaledImageStreamWriter(session.BrowserInstanceToken, nodePath, width, height, true, false);
            if (writer != null
                && writer.Result == SharedClasses.Defines.TLAPIResult.Success)
            {
                using (var ms = new MemoryStream())
                {
                    if (writer.DownloadTo(ms))
                    {
                        byte[] data = ms.ToArray();
                        ThreadPool.QueueUserWorkItem(delegate (object _)
                        {
                            combinedMemAndDiskCache.SetEntry(cacheId, data);
                        });

                        return data;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Plain holder for one icon job: callback, cache id, size, square flag, node path and
    /// cancellation token.
    /// </summary>
    class IconWorkerTask
    {
        internal Action<byte[], CancellationToken> Callback { get; set; }
        
        internal string CacheId { get; set; }
        internal int Height { get; set; }
        internal int Width { get; set; }
        internal bool SquareIcon { get; set; }
        internal string NodePath { get; set; }

        internal CancellationToken CancellationToken { get; set; }
    }

    /// <summary>
    /// Starts a dedicated thread on construction and keeps it alongside an event that is created in
    /// the signaled state.
    /// </summary>
    class ThreadState
    {
        internal ThreadState(Action<object> task)
        {
            WaitingForTask = new ManualResetEventSlim(true);
            Thread = new Thread(new ParameterizedThreadStart(task));
            // The thread receives the WaitingForTask event as its start argument.
            Thread.Start(WaitingForTask);
        }
        internal Thread Thread { get; set; }
        internal ManualResetEventSlim WaitingForTask { get; set; }
    }
}
