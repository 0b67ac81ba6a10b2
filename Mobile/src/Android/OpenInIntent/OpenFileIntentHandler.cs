/*
 * Turns a view or open-document intent into a page that opens the received file. The file name
 * comes from GetFileName for the intent's URI, reduced to its last path segment, and the content
 * stream is copied into a Cache_o_ file in the temp directory under the base documents path. A
 * registered root whose folder label is "basedocs" is chosen as the request's root, with the temp
 * directory as fallback. An OpenFileRequestWrapper for that item is returned inside a
 * BaseFileOperationStatePage, or null when no file name can be found.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Provider;
using BaseServer;
using BaseServer.Core.SAL;
using Mobile.Controls.Pages;
using Mobile.Helper.RequestProcessing;
using Mobile.Interfaces;
using Mobile.Pages;
using Mobile.UserSessionInterface;
using SharedClasses;
using ContentResolver = Android.Content.ContentResolver;

namespace Mobile.Android.OpenInIntent
{
    public static partial class OpenFileIntentHandler
    {
        internal static async Task<BaseContentPage> HandleAsync(ISession session, Intent intent)
        {
            var cr = Application.Context.ContentResolver;
            var uri = intent.Data;
            // GetFileName can return null; a null or empty result ends the method with null before
            // anything is copied.
            var filename = GetFileName(cr, uri);

            if (filename != null)
                filename = Path.GetFileName(filename);

            if (string.IsNullOrEmpty(filename))
            {
                Logging.LogDebug("Can't get filename for {0}", uri);
                return null;
            }

            Logging.LogDebug("Received file {0} via Action: {1}, Type: {2}, Data: {3}",
                filename,
                intent.Action,
                intent.Type,
                uri);

            // Example: "report.pdf" is cached as <base documents>/<temp dir>/Cache_o_report.pdf;
            // FileMode.Create overwrites an earlier cache file with the same name.
            string tempPath = Path.Combine(Core.Instance.GetBaseDocumentsPath(), Core.TempDirectory, "Cache_o_" + filename);
            string fullPath;
            string relativePath;
            string openWithRoot;

            using (Stream stream = cr.OpenInputStream(uri))
            using (FileStream fileStream = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
            {
                await stream.CopyToAsync(fileStream);
                fileStream.Close();
                stream.Close();
            }

            // Picks the first registered root segment whose root folder label equals "basedocs",
            // ignoring case; if none matches, FirstOrDefault gives a default pair and the lookup
            // below decides the outcome.
            var rootSegmentPair = session
                    .GetRegisteredRootSegments()
                    .FirstOrDefault(p =>
                {
                    RootFolder root;

                    if (session.TryGetRootFolder(p.Key, out root))
                    {
                        return string.Equals(root.Label, "basedocs", StringComparison.OrdinalIgnoreCase);
                    }

                    return false;
                });

            RootFolder openWithSegmentRootFolder;

            // On success the pair's key becomes the root id and its value the path relative to
            // that root.
            if (session.TryGetRootFolder(rootSegmentPair.Key, out openWithSegmentRootFolder))
            {
                openWithRoot = rootSegmentPair.Key;
                relativePath = rootSegmentPair.Value;
            }
            else
            {
                // Fallback: Set default root to tempfolder and send it
                openWithRoot = Core.TempDirectory;
                relativePath = string.Empty;
            }

            // The full path is built under the found root folder's Path, or under the base
            // documents path when no root was found, with the same Cache_o_ name used for the
            // copy.
            fullPath = Path.Combine(openWithSegmentRootFolder != null ? openWithSegmentRootFolder.Path : Core.Instance.GetBaseDocumentsPath(), Core.TempDirectory, "Cache_o_" + filename);

            // The item's path is relative to openWithRoot (relativePath/<temp dir>/Cache_o_name),
            // while its display name is the plain file name.
            FileItem item = new FileItem(
                                Path.Combine(relativePath, Core.TempDirectory, "Cache_o_" + filename),
                                openWithRoot,
                                filename);

            // The request waits for completion, removes the cache copy on close and raises the
            // closed event after a successful open.
            OpenFileRequestWrapper openFileRequest = new OpenFileRequestWrapper(session, item, fullPath, false)
            {
                WaitForRequestCompletion = true,
                DeleteCacheOnClose = true,
                RequestOnly = false,
                RaiseFileClosedEventAfterSuccessfullyOpen = true
            };

            return new BaseFileOperationStatePage(session, openFileRequest);
        }
    }
}
