/*
 * Maps a node id onto a real path on the local disk and performs reads, writes, renames,
 * deletions, directory creation, listings and moves or copies there, mostly reporting outcomes as
 * TLAPIResult codes rather than exceptions. The constructor does the main work: it resolves the
 * real path through a share id, an instance root folder or the relative request path, then sets
 * permissions and keeps a FileInfo or DirectoryInfo. Which of those two it keeps later decides how
 * existence and attributes are read. Listing children builds one full node per entry, so each
 * child goes through the same resolution. Folder types come from GetFolderFileNodeType, which
 * consults a lazily built static map of special OS folders shared by all instances.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseServer.Core.SAL.Helper;
using BaseServer.Core.SAL.Operations;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using Newtonsoft.Json;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.DependencyResolver;
using SharedClasses.Helper;
using SharedClasses.Properties;

#endregion

namespace BaseServer.Core.SAL
{
    /// <summary>
    /// A node whose id resolves to a real path; it exposes RealPath and RealParentDirectory, which
    /// MoveCopyFile reads from the destination node to work on two real paths directly instead of
    /// copying streams.
    /// </summary>
    public class FileSystemNode : StorageNode, IPhysicalFileNode
    {
        /// <summary>
        /// Real OS path this node maps to, set only in the constructor; once resolution succeeds it
        /// is given a leading '/', and every file operation below targets it.
        /// </summary>
        private readonly string _realPath;
        /// <summary>
        /// Non-null only when _realPath was not an existing file at construction; it is built with
        /// a trailing '/', and Exists and HasFileAttribute use it whenever it was created, falling
        /// back to fileInfo otherwise.
        /// </summary>
        private DirectoryInfo directoryInfo;
        /// <summary>
        /// Built in the constructor for _realPath as given; supplies file metadata and is the
        /// fallback for Exists and attribute reads.
        /// </summary>
        private FileInfo fileInfo;
        private static readonly object _specialOSFoldersLock = new object();
        /// <summary>
        /// Map from resolved special-folder path to node type, built once and shared by all
        /// instances; volatile so that a thread reading it without the lock sees the dictionary
        /// another thread published.
        /// </summary>
        private static volatile Dictionary<string, FolderFileNode.FolderFileNodeType> _specialOSFolders;
        /// <summary>
        /// Returns the special-folder map using double-checked locking: an unlocked read serves the
        /// common case, and a second check under the lock stops two racing threads from both
        /// building it.
        /// </summary>
        private static Dictionary<string, FolderFileNode.FolderFileNodeType> GetSpecialOSFolders()
        {
            //already loaded
            if (null != _specialOSFolders)
            {
                return _specialOSFolders;
            }
            lock (_specialOSFoldersLock)
            {
                //second check
                if (null != _specialOSFolders)
                {
                    return _specialOSFolders;
                }
                //load
                var specialOSFolders = new Dictionary<string, FolderFileNode.FolderFileNodeType>();
                // Per-user and common folders map to the same node types, e.g. both MyMusic and
                // CommonMusic yield OS_MUSIC, and all system and program-files folders yield
                // OS_SYSTEM.
                Dictionary<Environment.SpecialFolder, FolderFileNode.FolderFileNodeType> specialFolders =
                    new Dictionary<Environment.SpecialFolder, FolderFileNode.FolderFileNodeType>
                    {
                        { Environment.SpecialFolder.DesktopDirectory, FolderFileNode.FolderFileNodeType.OS_DESKTOP },
                        { Environment.SpecialFolder.MyDocuments, FolderFileNode.FolderFileNodeType.OS_MYDOCUMENTS },
                        { Environment.SpecialFolder.MyMusic, FolderFileNode.FolderFileNodeType.OS_MUSIC },
                        { Environment.SpecialFolder.MyPictures, FolderFileNode.FolderFileNodeType.OS_PICTURES },
                        { Environment.SpecialFolder.MyVideos, FolderFileNode.FolderFileNodeType.OS_VIDEOS },
                        { Environment.SpecialFolder.CommonDocuments, FolderFileNode.FolderFileNodeType.OS_MYDOCUMENTS },
                        { Environment.SpecialFolder.CommonMusic, FolderFileNode.FolderFileNodeType.OS_MUSIC },
                        { Environment.SpecialFolder.CommonPictures, FolderFileNode.FolderFileNodeType.OS_PICTURES },
                        { Environment.SpecialFolder.CommonVideos, FolderFileNode.FolderFileNodeType.OS_VIDEOS },
                        { Environment.SpecialFolder.System, FolderFileNode.FolderFileNodeType.OS_SYSTEM },
                        { Environment.SpecialFolder.SystemX86, FolderFileNode.FolderFileNodeType.OS_SYSTEM },
                        { Environment.SpecialFolder.Windows, FolderFileNode.FolderFileNodeType.OS_SYSTEM },
                        { Environment.SpecialFolder.ProgramFiles, FolderFileNode.FolderFileNodeType.OS_SYSTEM },
                        { Environment.SpecialFolder.ProgramFilesX86, FolderFileNode.FolderFileNodeType.OS_SYSTEM }
                    };
                foreach (KeyValuePair<Environment.SpecialFolder, FolderFileNode.FolderFileNodeType> specialFolder in specialFolders)
                {
                    // Folders that resolve to null or empty on this platform are left out rather
                    // than stored under an empty key.
                    string specialFolderPath = FileSystemHelper.GetKnownFolderPath(specialFolder.Key);
                    if (!string.IsNullOrEmpty(specialFolderPath))
                    {
                        // Indexer assignment rather than Add, so two special folders resolving to
                        // the same path overwrite each other instead of throwing.
                        specialOSFolders[specialFolderPath] = specialFolder.Value;
                    }
                }
                // Assigned only after the local dictionary is complete, so readers never see it
                // half filled.
                _specialOSFolders = specialOSFolders;
                return _specialOSFolders;
            }
        }

        /// <summary>
        /// Resolves nodePath in one of three ways: a share id right after the local instance
        /// prefix, an instance root folder named by the second segment, or the relative request
        /// path for local, third-party or owning callers. It then sets Permissions and reads title,
        /// type, size and timestamp from disk, or neutral defaults for a path that does not exist
        /// yet. A path none of these routes can resolve throws NotSupportedException.
        /// </summary>
        public FileSystemNode(string nodePath, SharedClasses.RestTransportObjects.APIv1.User.Token.VerifiedAuthenticationToken requestAuthToken, StorageAccessProvider storageAccessProvider)
            : base(nodePath, requestAuthToken, storageAccessProvider)
        {
            try
            {
                HasSubFolders = false;
                // Defaults that stay unless a later step finds a directory, a file or a root
                // folder.
                DocTypeName = TranslationGetter.Get("Unknown", requestAuthToken.UserLanguage);

                // Check if this is a connected remote instance file
                var remoteInstancePathSegment = storageAccessProvider.LocalInstanceId.ToString("N") + "/";
                // The expected prefix is the local instance id in Guid "N" form, 32 hex digits,
                // followed by '/'; both prefix and length must match before the share lookup runs.
                var pathLongEnough = Id.Length >= 65; // At least length of first segment plus '/'
                // Only this instance's own paths get their first relative segment tried as a share
                // id; anything else falls through to the checks below with _realPath still null.
                if (Id.StartsWith(remoteInstancePathSegment, StringComparison.Ordinal) && pathLongEnough)
                {
                    // This node targets this local instance
                    string firstRelSegment = RelativeRequestPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[0];
                    Guid id;
                    // A segment that is not a Guid, or a Guid with no matching share, also leaves
                    // _realPath unset for the next route.
                    if (Guid.TryParse(firstRelSegment, out id))
                    {
                        // This is a share ID
                        Share shareEntry = DAL.GetShare(id);
                        if (shareEntry != null)
                        {
                            // The share's permissions apply, then the share id segment is
                            // stripped. Example: a relative request path "<shareId>/docs/a.txt"
                            // becomes "/docs/a.txt" and, after the leading '/' is dropped,
                            // "docs/a.txt".
                            Permissions = shareEntry.Permissions;
                            // Replace share ID part
                            var relativePath = RelativeRequestPath.Replace(firstRelSegment, string.Empty);
                            if (!string.IsNullOrEmpty(relativePath) && relativePath.StartsWith("/", StringComparison.Ordinal))
                            {
                                relativePath = relativePath.Substring(1);
                            }
                            // A share rooted at the whole instance (RootPath equal to the instance
                            // id in "N" form) uses the remainder as is; otherwise the remainder is
                            // joined under RootPath, giving "<RootPath>/docs/a.txt", or
                            // "<RootPath>/" when the remainder is empty.
                            if (shareEntry.RootPath == storageAccessProvider.LocalInstanceId.ToString("N"))
                            {
                                // Owner's complete directory, no need to append anything
                                _realPath = relativePath;
                            } else
                            {
                                // Specific subdirectory
                                _realPath = string.Join("/", new[] { shareEntry.RootPath, relativePath });
                            }
                        }
                    }
                }
                // Reached when the path is not a local share path or its share could not be
                // resolved.
                if (string.IsNullOrEmpty(_realPath))
                {
                    bool isCachedNode = false;
                    string origin = null;
                    
                    // Local access, third-party tokens and callers who own the instance or hold an
                    // instance share take the relative request path directly; other callers leave
                    // _realPath empty here and reach the exception below.
                    if ((requestAuthToken.IsLocalAccess || requestAuthToken.IsThirdPartyToken || IsOwnerOrHasInstanceShare) || isCachedNode)
                    {
                        if (isCachedNode)
                        {
                            _realPath = origin;
                        }
                        else
                        {
                            _realPath = RelativeRequestPath;
                        }

                        // We might share one of the system folders; get a corresponding path
                        string[] nodePathComponents = nodePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                        // nodePath needs at least two non-empty segments at this point, since the
                        // second one is the root folder key; with fewer, the index throws and the
                        // constructor rethrows.
                        Dictionary<string, RootFolder> instanceRootFolders =
                            InstanceRootFolders.GetInstanceRootFolders(requestAuthToken.UserLanguage);
                        if (instanceRootFolders.ContainsKey(nodePathComponents[1]))
                        {
                            // Root folder access starts at full permissions; the permission step
                            // below may replace this for callers other than the owner or local
                            // access.
                            Permissions = StorageAccessPermissions.AllAccess;
                            // The instance and root segments of Id are swapped for the root
                            // folder's real path. Example, with Id equal to nodePath:
                            // "abc/docs/sub/x.txt" with segments "abc" and "docs" is cut at 3 + 4
                            // + 1 = 8, appending "/sub/x.txt"; an Id of exactly "abc/docs" appends
                            // nothing.
                            _realPath = instanceRootFolders[nodePathComponents[1]].RealPath +
                                        Id.Substring(nodePathComponents[0].Length + nodePathComponents[1].Length + 1);
                            // Fix possible doubled '/'- may appear if Id was only <Instance-ID>/<Root-ID>
                            while (_realPath.StartsWith("//", StringComparison.Ordinal))
                            {
                                // Removes one leading slash per pass, so "///x" ends as "/x".
                                _realPath = _realPath.Substring(1);
                            }

                            // Get these values from the root folders list, since we need to display localized root folder names
                            if (nodePathComponents.Length == 2)
                            {
                                // We're root folder
                                Title = instanceRootFolders[nodePathComponents[1]].Title;
                                // Values set here survive the disk step below, which only fills
                                // Title when it is empty and Type while it is still OS_UNKNOWN.
                                Type = instanceRootFolders[nodePathComponents[1]].Type;
                                DocTypeName = instanceRootFolders[nodePathComponents[1]].DocTypeName;
                            }
                        }

                        // Local instance owner and local admin, so it's all access
                        if (storageAccessProvider.LocalInstanceOwnerId == requestAuthToken.UserID || requestAuthToken.IsLocalAccess)
                        {
                            // In this route, owner or local access ends with full permissions,
                            // replacing anything a root folder set above.
                            Permissions = StorageAccessPermissions.AllAccess;
                        }
                        else if (isCachedNode)
                        {
                            Permissions = StorageAccessPermissions.CopyOnly;
                        }
                        else
                        {

                            // Normal share
                            Share instanceShareForAnonUsers = DAL.Shares.FirstOrDefault(
                                    sha => sha.RootPath == sha.InstanceID);
                            // Other callers get the permissions of the first share whose RootPath
                            // equals its InstanceID, i.e. a whole-instance share; with none found,
                            // Permissions keeps whatever was set earlier.
                            if (instanceShareForAnonUsers != null)
                            {
                                Permissions = instanceShareForAnonUsers.Permissions;
                            }
                        }
                    }
                }

                // Null or empty here means every resolution route failed; the exception passes
                // unchanged through the handler at the end of the constructor.
                if (string.IsNullOrEmpty(_realPath))
                {
                    Logging.LogWarning("Path <{0}> seems to be invalid for the file system node.", nodePath);
                    throw new NotSupportedException(string.Format("Path <{0}> seems to be invalid for the file system node.", nodePath));
                }

                // Undo what Uri or similar did to the path
                if (!_realPath.StartsWith("/", StringComparison.Ordinal))
                {
                    // From here _realPath begins with '/', e.g. "docs/a.txt" becomes
                    // "/docs/a.txt"; RealParentDirectory and DirectoryEntries split on '/'.
                    _realPath = '/' + _realPath;
                }
                // Initialize meta info
                fileInfo = new FileInfo(_realPath);
                // An existing file never gets a DirectoryInfo, so a null directoryInfo afterwards
                // means the path was a file or construction stopped before this point.
                if (!fileInfo.Exists)
                {
                    string altRealPath = _realPath;
                    // The trailing '/' makes the directory form explicit, e.g. "/home/u/docs" is
                    // checked as "/home/u/docs/"; a path already ending in '/' is left as is.
                    if (_realPath.Length > 0 && _realPath[_realPath.Length - 1] != '/')
                    {
                        altRealPath += '/';
                    }
                    directoryInfo = new DirectoryInfo(altRealPath);
                }
                // True only when the path is not a file and the directory exists.
                IsDirectory = (directoryInfo != null && directoryInfo.Exists);
                if (fileInfo.Exists || (IsDirectory))
                {
                    if (IsDirectory)
                    {
                        // Root folders already received a localized title above; only other
                        // directories take their own name and the generic folder type name.
                        if (string.IsNullOrEmpty(Title))
                        {
                            Title = directoryInfo.Name;
                            DocTypeName = TranslationGetter.Get("Folder", requestAuthToken.UserLanguage);
                        }
                        // Computed only when no root folder supplied a type; checks drives,
                        // special OS folders and the inbox.
                        if (Type == FolderFileNode.FolderFileNodeType.OS_UNKNOWN)
                            Type = GetFolderFileNodeType(_realPath, storageAccessProvider.LocalInstanceId);
                        // Must follow the creation of directoryInfo, because DirectoryEntries
                        // enumerates it and sets HasSubFolders when a visible subdirectory exists.
                        // For a directory, FileSize holds the count of visible entries, not bytes.
                        FileSize = DirectoryEntries;
                        UpdatedAt = directoryInfo.LastWriteTime;
                    }
                    else
                    {
                        Title = fileInfo.Name;
                        Type = FolderFileNode.FolderFileNodeType.FS_FILE;
                        DocTypeName = FileType.GetFileType(_realPath, RequestAuthToken.UserLanguage);
                        FileSize = fileInfo.Length;
                        UpdatedAt = fileInfo.LastWriteTime;
                    }
                    ImagePreview = HasPreview;
                }
                else
                {
                    // New (non-existing) file/folder
                    Title = Id.Split('/').Last();
                    // For a missing path the title is the last '/' segment of Id, e.g.
                    // "abc/docs/new.txt" gives "new.txt", and the remaining metadata is reset;
                    // SetFileContents and CreateDirectory can then create the entry.
                    Type = FolderFileNode.FolderFileNodeType.OS_UNKNOWN;
                    DocTypeName = TranslationGetter.Get("Unknown", requestAuthToken.UserLanguage);
                    FileSize = 0;
                    UpdatedAt = new DateTime();
                    ImagePreview = false;
                    IsDirectory = false;
                }
            }
            catch (Exception ex)
            {
                // Missing file or directory errors end construction quietly, keeping whatever
                // fields were set so far.
                if (ex is FileNotFoundException || ex is DirectoryNotFoundException)
                {
                    // New (non-existing) file/folder
                    return;
                }
                // All other exceptions, including the NotSupportedException above, propagate to
                // the caller.
                if (ex is ArgumentException || ex is PathTooLongException || ex is NotSupportedException || ex is IOException || ex is UnauthorizedAccessException)
                {
                    throw;
                }
                throw;
            }
        }

        public string RealPath
        {
            get { return _realPath; }
        }

        /// <summary>
        /// Text of _realPath before its last '/', e.g. "/home/u/a.txt" gives "/home/u" and "/a.txt"
        /// gives an empty string; with no '/', it cuts at the first backslash, and with neither
        /// separator it returns empty.
        /// </summary>
        public string RealParentDirectory
        {
            get
            {
                int lastPathSeparatorIndex = _realPath.LastIndexOf('/');
                if (lastPathSeparatorIndex == -1)
                    lastPathSeparatorIndex = _realPath.IndexOf('\\');

                if (lastPathSeparatorIndex != -1)
                {
                    return _realPath.Substring(0, lastPathSeparatorIndex);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Read from the directory's attributes when directoryInfo was created, otherwise from the
        /// file's; WriteProtected and System work the same way.
        /// </summary>
        protected override bool Hidden
        {
            get { return HasFileAttribute(FileAttributes.Hidden); }
        }

        protected override bool WriteProtected
        {
            get { return HasFileAttribute(FileAttributes.ReadOnly); }
        }

        /// <summary>
        /// Uses the directory object whenever one was created at construction, otherwise the file
        /// object.
        /// </summary>
        public override bool Exists
        {
            get
            {
                if (directoryInfo != null)
                {
                    return directoryInfo.Exists;
                }
                return fileInfo.Exists;
            }
        }

        /// <summary>
        /// Returns a scaled preview, or null when the node has no preview, does not exist, or
        /// scaling and caching produced nothing. Without the disk cache the reader's stream goes
        /// straight to the caller; with it, the image is rendered only on a cache miss and the
        /// caller gets a read stream on the cached file. keepAspectRatio false is passed on as crop
        /// true.
        /// </summary>
        public override Stream ScaledImage(int width, int height, bool keepAspectRatio, bool useDiskCache)
        {
            if (HasPreview && Exists)
            {
                if (useDiskCache)
                {
                    // The cache id is formed from the node id, target size, the crop flag and
                    // UpdatedAt.
                    var cachedImgId = ImageCache.GetCachedImgId(Id, width, height, !keepAspectRatio, UpdatedAt);
                    var cachedFilePath = ImageCache.GetCachedImageFilename(cachedImgId);
                    // Cache miss: scale from the real file and store the result; a null stream
                    // from the reader stores nothing, so the lookup below finds nothing and the
                    // method returns null.
                    if (string.IsNullOrEmpty(cachedFilePath))
                    {
                        using (Stream scaledImageStream = Resolver.Resolve<IImageFileReader>().ScaledImage(_realPath, keepAspectRatio, !keepAspectRatio, width, height))
                        {
                            //Store cached version
                            if (scaledImageStream != null)
                                ImageCache.SetCachedImage(cachedImgId, scaledImageStream);
                        }
                    }
                    
                    // Looked up again so a hit and a freshly stored miss share one return path.
                    cachedFilePath = ImageCache.GetCachedImageFilename(cachedImgId);
                    if (!string.IsNullOrEmpty(cachedFilePath))
                    {
                        // The sharing flags let other handles write or delete the cached file
                        // while this stream is open; the caller disposes the stream.
                        return new FileStream(cachedFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                    }
                }
                else
                {
                    return Resolver.Resolve<IImageFileReader>().ScaledImage(_realPath, keepAspectRatio, !keepAspectRatio, width, height);
                }
            }
            return null;
        }

        /// <summary>
        /// Validates the last Id segment, trims surrounding whitespace from the name, then creates
        /// the directory. The flag in the result is true when the directory exists afterwards,
        /// including when it already existed.
        /// </summary>
        public override TLAPIResponseBool CreateDirectory()
        {
            // Directory name conforms to naming conventions?

            var invalidChars = Path.GetInvalidFileNameChars();
            // The name check uses the last segment of Id, not of _realPath; any character from
            // Path.GetInvalidFileNameChars refuses the name before the disk is touched.
            var helper = new PathHelper(Id);
            var realPath = _realPath;
            if (helper.LastSegment().IndexOfAny(invalidChars) != -1)
            {
                return new TLAPIResponseBool(TLAPIResult.CapabilityOperationDirectoryFileNameNotAcceptable, false);
            }
            else
            {
                // Remove leading/trailing whitespaces
                var dirName = helper.LastSegment();
                // realPath, not _realPath, is trimmed when the untrimmed name ends _realPath.
                // Example: the name " New " turns "/home/u/ New " into "/home/u/New".
                if (helper.RemoveLastSegmentOfPath())
                    helper.AddSegment(dirName.Trim());
                if (dirName.Trim() != dirName && _realPath.EndsWith(dirName, StringComparison.Ordinal))
                    realPath = _realPath.Substring(0, _realPath.Length - dirName.Length) + dirName.Trim();
            }

            // A file at the target blocks creation; an existing directory counts as success with
            // the flag set.
            if (File.Exists(realPath))
                return new TLAPIResponseBool(TLAPIResult.CapabilityOperationFileOVERWRITE_COLLIDES_QUERY_CALLER, false, "FileSystemNode: Tried to create directory with same path as file");
            if (Directory.Exists(realPath))
                return new TLAPIResponseBool(TLAPIResult.CapabilityOperationFolderAlreadyExisting, true, "FileSystemNode: Tried to create directory with same path as existing one");

            var response = TLAPIResult.HTTPResultSuccess;
            var isValid = false;
            try
            {
                // Do not allow directory creation at root FS level
                var pathSegments = Id.Split('/');
                // Ids with at most two '/'-separated parts, such as "abc/docs", are refused;
                // "abc/docs/new" has three parts and proceeds.
                if (pathSegments.Length <= 2)
                {
                    response = TLAPIResult.CapabilityOperationFolderCreateFailedIterate;
                }
                else
                {
                    // Directory.CreateDirectory also creates any missing parent directories.
                    Directory.CreateDirectory(realPath);
                    response = TLAPIResult.HTTPResultSuccess;
                }
            }
            catch (ArgumentException)
            {
                // An invalid path maps to the same not-acceptable code as a bad name; any other
                // failure returns a server error with its message.
                response = TLAPIResult.CapabilityOperationDirectoryFileNameNotAcceptable;
            }
            catch (Exception ex)
            {
                Logging.LogError("Error creating directory {0}: {1}", realPath, ex.Message);
                response = TLAPIResult.HTTPResultServerError;
                return new TLAPIResponseBool(response, false, ex.Message);
            }

            // The flag reflects the disk after the attempt, so the refused short-Id case returns
            // false with its own code.
            isValid = Directory.Exists(realPath);

            return new TLAPIResponseBool(response, isValid);
        }

        /// <summary>
        /// Writes the stream into _realPath, creating missing parent directories, then sets the
        /// last write time to mtime. Checks run in order: null stream, directory node, unreadable
        /// stream, then parent creation for a missing target and a guard against copying a file
        /// onto itself.
        /// </summary>
        public override TLAPIResponse SetFileContents(Stream fileContents, DateTime mtime, SALMoveCopyState fileOperationState)
        {
            // Set last write time here because it's not what entails only in a call to File.Move -
            // anything related to creation times would be overwritten if we just copy / move, so we need
            // to do it manually here for the case of: overwriting existing file, setting a file's contents
            // at a non-existing destination. 

            try
            {
                if (fileContents == null)
                {
                    return new TLAPIResponse(TLAPIResult.HTTPResultBadRequest);
                }
                // IsDirectory was fixed at construction, so a node built for a missing path counts
                // as a file target here.
                if (IsDirectory)
                {
                    Logging.LogError(string.Format("FileSystemNode::SetFileContents: This node <{0}> is a directory.", Id));
                    return new TLAPIResponse(TLAPIResult.CapabilityOperationFolderConflictExisting, "FileSystemNode::SetFileContents: This node <{0}> is a directory.", Id);
                }
                if (!fileContents.CanRead)
                {
                    Logging.LogError("FileSystemNode::SetFileContents: Cannot read from stream.");
                    return new TLAPIResponse(TLAPIResult.HTTPResultRequestedRangeNotSatisfiable, "FileSystemNode::SetFileContents: Cannot read from stream.");
                }

                // Target file already exists?
                if (Exists)
                {
                    // Write contents and overwrite
                    Logging.LogDebug(string.Format("FileSystemNode::SetFileContents: Overwriting existing file <{0}>.", _realPath));
                }
                else
                {
                    // Target file does not exist, but may be in a non-existing subdirectory
                    var pathCreationResult = CreateRealPathIfNotExists(RealParentDirectory);
                    // For a missing target the parent folder is created first; access denial
                    // returns its code and writes nothing, and other exceptions from that step
                    // reach the outer catch.
                    if (pathCreationResult != TLAPIResult.HTTPResultSuccess)
                    {
                        return new TLAPIResponse(pathCreationResult);
                    }
                }

                // Prevent copying to self
                FileStream fileStream = fileContents as FileStream;
                // Only a FileStream can be compared: its Name and _realPath are compared with
                // backslashes turned into '/', e.g. "C:\d\a.txt" matches "C:/d/a.txt". Opening the
                // target with FileMode.Create would truncate the very file being read.
                if (fileStream != null)
                {
                    string fileStreamName = fileStream.Name.Replace('\\', '/');
                    if (fileStreamName.Equals(_realPath.Replace('\\', '/')))
                    {
                        fileContents.Close();
                        return new TLAPIResponse(TLAPIResult.HTTPResultNotAcceptable);
                    }
                }

                // FileMode.Create truncates an existing file or creates a new one, so overwriting
                // and creating share this path; CopyTo reads from the source stream's current
                // position to its end.
                try
                {
                    // Write to the file
                    using (FileStream targetFile = new FileStream(_realPath, FileMode.Create, FileAccess.Write))
                    {
                        // Start writing at the beginning of the target file
                        targetFile.Seek(0, SeekOrigin.Begin);
                        // Write to target file
                        fileContents.CopyTo(targetFile);
                    }

                    // Clear contents and free resources
                    fileContents.Close();
                    // The source is closed after a successful copy and in the self-copy case; the
                    // earlier validation returns leave it open for the caller. The timestamp is
                    // set only after the target handle is released, and a failure to set it is
                    // ignored.
                    try
                    {
                        File.SetLastWriteTime(_realPath, mtime);
                    }
                    catch
                    {
                        // Ignore
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // Access denied on the target maps to this result code, carrying the node id.
                    return new TLAPIResponse(TLAPIResult.HTTPResultProxyAuthenticationFailed, Id);
                }

                return new TLAPIResponse(TLAPIResult.HTTPResultSuccess);
            }
            catch (Exception ex)
            {
                // Anything else, including failures while creating parent folders, becomes a
                // server error with the exception message.
                Logging.LogError(ex, "FileSystemNode::SetFileContents");
                return new TLAPIResponse(TLAPIResult.HTTPResultServerError, ex.Message);
            }
        }

        /// <summary>
        /// Opens the real file for reading, or returns null when the node is not an existing file
        /// or opening fails, logging each case. The stream shares read, write and delete access;
        /// the caller disposes it.
        /// </summary>
        public override Stream ReadFile()
        {
            if (IsFile && Exists)
            {
                try
                {
                    return new FileStream(_realPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                }
                catch (Exception ex)
                {
                    Logging.LogError("Unable to open file <{0}>: {1}.", _realPath, ex.Message);
                    return null;
                }
            }
            else
            {
                if (!Exists)
                    Logging.LogError("ReadFile failed for {0}: does not exist", Id);
                else if (!IsFile)
                    Logging.LogError("ReadFile failed for {0}: is not a file", Id);
            }
            return null;
        }

        /// <summary>
        /// Deletes the directory tree or file at _realPath, returning NotFound when neither exists.
        /// </summary>
        public override TLAPIResponse Delete(bool moveToRecycleBin)
        {
            Guid shareId;

            int segments = Id.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Count();
            // An Id of exactly two non-empty segments whose ShareName parses as a Guid counts as a
            // share entry: the share is removed and nothing on disk is touched.
            if (segments == 2 && Guid.TryParse(ShareName, out shareId))
            {
                // Looks like below our instance level: Unshare
                return storageAccessProvider.RemoveLocalShare(shareId, RequestAuthToken);
            }

            // directory
            if (Directory.Exists(_realPath))
            {
                // Directories are checked first and deleted recursively, contents included;
                // failures are logged and returned as server errors.
                try
                {
                    Directory.Delete(_realPath, true);
                    return new TLAPIResponse(TLAPIResult.HTTPResultSuccess);
                }
                catch (Exception ex)
                {
                    Logging.LogError("Cannot delete <{0}>: {1}.", Id, ex.Message);
                    return new TLAPIResponse(TLAPIResult.HTTPResultServerError, ex.Message);
                }
            }

            // file
            if (File.Exists(_realPath))
            {
                // Reached only when no directory exists at the path; file deletion failures are
                // handled the same way.
                try
                {
                    File.Delete(_realPath);
                    return new TLAPIResponse(TLAPIResult.HTTPResultSuccess);
                }
                catch (Exception ex)
                {
                    Logging.LogError("Cannot delete <{0}>: {1}.", Id, ex.Message);
                    return new TLAPIResponse(TLAPIResult.HTTPResultServerError, ex.Message);
                }
            }

            // unknown
            return new TLAPIResponse(TLAPIResult.HTTPResultNotFound, "No such file or folder: " + Id);
        }

        /// <summary>
        /// Lists visible subdirectories, then visible files, as child nodes after a license check
        /// whose failure response is returned as is. A directory node that no longer exists yields
        /// success with an empty list; a file node yields BadRequest.
        /// </summary>
        public override TLAPIResponseFolderFileNode GetChildren()
        {
            var response = CheckLicense();
            if (!response.Result.Equals(TLAPIResult.HTTPResultSuccess))
            {
                return response;
            }

            List<FolderFileNode> children = new List<FolderFileNode>();
            if (IsDirectory)
            {
                // Children are files and folders
                if (Exists)
                {
                    try
                    {
                        // Each child is a full FileSystemNode built from Id + "/" + name, so its
                        // constructor resolves the path and reads metadata, including counting a
                        // child directory's own entries.
                        foreach (DirectoryInfo directory in directoryInfo.GetDirectories())
                        {
                            string directoryName = directory.Name;
                            try
                            {
                                // Below a volume root, reparse points such as junctions or
                                // symbolic links and system directories are skipped; at a volume
                                // root, where Parent is null, they are kept. A failed attribute
                                // read is only logged and the directory is still processed.
                                if (directory.Parent != null)
                                //as long the user is below the logical root, hide everything with this flag, since we cannot use it for user specific display on connected PCs
                                {
                                    try
                                    {
                                        FileAttributes attr = directory.Attributes;
                                        bool hidden = ((attr & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint || (attr & FileAttributes.System) == FileAttributes.System);
                                        if (hidden)
                                            continue;
                                    }
                                    catch (Exception ex)
                                    {
                                        Logging.LogError(ex, "Could not read FileAttributes!");
                                    }
                                }
                                string childId = Id + "/" + directoryName;
                                FileSystemNode subDir = new FileSystemNode(childId, RequestAuthToken, storageAccessProvider);
                                // The child's own Hidden and Exists checks drop hidden or vanished
                                // folders; an exception while building one child skips only that
                                // child.
                                if (!subDir.Hidden && subDir.Exists)
                                    children.Add(subDir);
                            }
                            catch (Exception)
                            {
                                // Continue loading other children
                                continue;
                            }
                        }

                        foreach (FileInfo file in directoryInfo.GetFiles())
                        {
                            // Files are filtered by the Hidden attribute alone; a file whose node
                            // constructor throws is skipped.
                            if (!file.Attributes.HasFlag(FileAttributes.Hidden))
                            {
                                try
                                {
                                    FileSystemNode subFile = new FileSystemNode(Id + "/" + file.Name, RequestAuthToken, storageAccessProvider);
                                    children.Add(subFile);
                                }
                                catch (Exception)
                                {
                                    // Continue loading other children
                                    continue;
                                }
                            }
                        }
                    }
                    catch (IOException ex)
                    {
                        // IOException or access denial while enumerating this directory aborts the
                        // whole listing with an error instead of returning a partial list.
                        Logging.LogError("GetChildren failed: IOException {0}. {1}", ex.Message, ex.StackTrace);
                        return new TLAPIResponseFolderFileNode(TLAPIResult.HTTPResultServerError, string.Format("Unable to read children of {0}: {1}", Id, ex.Message));
                    }
                    catch (UnauthorizedAccessException)
                    {
                        return new TLAPIResponseFolderFileNode(TLAPIResult.HTTPResultProxyAuthenticationFailed, string.Format("Access to {0} denied: unable to read children.", Id));
                    }
                }

                return new TLAPIResponseFolderFileNode(TLAPIResult.HTTPResultSuccess, children);
            }
            else
            {
                Logging.LogError("GetChildren called for file: <{0}>.", Id);
                return new TLAPIResponseFolderFileNode(TLAPIResult.HTTPResultBadRequest, "GetChildren called for file: <" + Id + ">.");
            }
        }

        /// <summary>
        /// Counts all non-hidden files and directories in this directory.
        /// As a side effect, sets HasSubFolders.
        /// </summary>
        private long DirectoryEntries
        {
            // Example: three visible files, one hidden file and two visible folders give 5 and set
            // HasSubFolders; this property only ever sets the flag to true.
            get
            {
                // && binds tighter than ||: the directory must exist as _realPath ending in '/',
                // or with '/' appended. Enumeration goes through directoryInfo, which the
                // constructor has created whenever it calls this.
                if (Directory.Exists(_realPath) && _realPath.EndsWith("/", StringComparison.Ordinal) || Directory.Exists(_realPath + "/"))
                {
                    try
                    {
                        int count = 0;
                        foreach (FileInfo fileItem in directoryInfo.GetFiles())
                        {
                            if ((fileItem.Attributes & FileAttributes.Hidden) == 0)
                            {
                                count++;
                            }
                        }
                        foreach (DirectoryInfo dirItem in directoryInfo.GetDirectories())
                        {
                            if ((dirItem.Attributes & FileAttributes.Hidden) == 0)
                            {
                                HasSubFolders = true;
                                count++;
                            }
                        }
                        return count;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // Unreadable or invalid directories count as zero entries; other
                        // exceptions propagate.
                        return 0;
                    }
                    catch (ArgumentException)
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        protected override bool System
        {
            get { return HasFileAttribute(FileAttributes.System); }
        }
        /// <summary>
        /// Tests one attribute bit on the directory when directoryInfo was created, otherwise on
        /// the file.
        /// </summary>
        private bool HasFileAttribute(FileAttributes attribute)
        {
            if (directoryInfo != null)
            {
                return ((directoryInfo.Attributes & attribute) != 0);
            }
            return ((fileInfo.Attributes & attribute) != 0);
        }
        /// <summary>
        /// Drive types without a node type of their own, such as Ram, Unknown and NoRootDirectory,
        /// map to OS_DRIVE.
        /// </summary>
        internal static FolderFileNode.FolderFileNodeType FolderFileNodeTypeFromDriveType(DriveType type)
        {
            switch (type)
            {
                case DriveType.CDRom:
                    {
                        return FolderFileNode.FolderFileNodeType.OS_CDROM;
                    }
                case DriveType.Fixed:
                    {
                        return FolderFileNode.FolderFileNodeType.OS_FIXED;
                    }
                case DriveType.Network:
                    {
                        return FolderFileNode.FolderFileNodeType.OS_NETWORK;
                    }
                case DriveType.Removable:
                    {
                        return FolderFileNode.FolderFileNodeType.OS_REMOVABLE;
                    }
                default:
                    {
                        return FolderFileNode.FolderFileNodeType.OS_DRIVE;
                    }
            }
        }
        public override TLAPIResponseCreateShares CreateShare(string[] shareReceiverEmails, StorageAccessPermissions access)
        {
            // Shares this node under its real path, with its current title and a node type
            // computed from disk on each call.
            return CreateShare(shareReceiverEmails, access, GetFolderFileNodeType(_realPath, storageAccessProvider.LocalInstanceId), Title, _realPath, DAL);
        }

        /// <summary>
        /// Renames within the parent of _realPath. Names with invalid file-name characters are
        /// refused, an existing target of the same kind returns FolderAlreadyExisting, and an
        /// IOException, e.g. when the target exists as the other kind, maps to the same code.
        /// </summary>
        public override TLAPIResponseBool Rename(string newName)
        {
            if (string.IsNullOrEmpty(newName))
                return new TLAPIResponseBool(TLAPIResult.HTTPResultBadRequest, false);

            var invalidChars = Path.GetInvalidFileNameChars();
            if (newName.IndexOfAny(invalidChars) != -1)
            {
                return new TLAPIResponseBool(TLAPIResult.CapabilityOperationDirectoryFileNameNotAcceptable, false);
            }

            try
            {
                // Example: "/home/u/a.txt" renamed to "b.txt" moves to "/home/u/b.txt"; for a file
                // at the root, parentDir is empty and the target becomes "/b.txt".
                var parentDir = RealParentDirectory;
                if (IsDirectory)
                {
                    if (Directory.Exists(parentDir + "/" + newName))
                        return new TLAPIResponseBool(TLAPIResult.CapabilityOperationFolderAlreadyExisting, false);

                    Directory.Move(_realPath, parentDir + "/" + newName);
                }
                else
                {
                    if (File.Exists(parentDir + "/" + newName))
                        return new TLAPIResponseBool(TLAPIResult.CapabilityOperationFolderAlreadyExisting, false);

                    File.Move(_realPath, parentDir + "/" + newName);
                }

                return new TLAPIResponseBool(TLAPIResult.HTTPResultSuccess, true);
            }
            catch (UnauthorizedAccessException ex)
            {
                Logging.LogError(ex.Message);
                return new TLAPIResponseBool(TLAPIResult.CapabilityOperationFileAccessForbidden, false);
            }
            catch (ArgumentException)
            {
                return new TLAPIResponseBool(TLAPIResult.CapabilityOperationDirectoryFileNameNotAcceptable, false);
            }
            catch (IOException ex)
            {
                Logging.LogError(ex.Message);
                return new TLAPIResponseBool(TLAPIResult.CapabilityOperationFolderAlreadyExisting, false);
            }
            catch (Exception ex)
            {
                Logging.LogError(ex.Message);
                return new TLAPIResponseBool(TLAPIResult.HTTPResultServerError, false);
            }
        }

        /// <summary>
        /// Three routes: two existing physical files on different drives set the old destination
        /// aside in a temp file and restore it if the move or copy fails; an existing source file
        /// that misses the first route replaces the destination directly; anything else, such as a
        /// directory source or a non-physical destination, goes to the base class stream copy.
        /// </summary>
        protected override TLAPIResult MoveCopyFile(StorageNode destinationNode, bool isMoveOperation, SALMoveCopyState fileOperationState)
        {
            IPhysicalFileNode destinationFileNode = destinationNode as IPhysicalFileNode;  // We rely on the node being a file system node - we need to diversify later... hard...
            // DriveOf returns null for a path on no known drive; two such paths compare equal and
            // take the second route.
            if (destinationFileNode != null  // Source and target are FileSystemNodes...
                && File.Exists(RealPath) && File.Exists(destinationFileNode.RealPath)  // ...source and destination are existing files...
                && DriveOf(RealPath) != DriveOf(destinationFileNode.RealPath) ) // ...The write lock strategy can't be used (Operations.MoveFileAndWriteContents) because we need two Node objects which intersect

            {
                Logging.LogDebug(string.Format("FileSystemNode::SetFileContents: Overwriting existing file <{0}>.", destinationFileNode.RealPath));
                // Rename existing file so we can revert it in case of a fail
                bool targetMovedToTemp = false;
                string tempfilename = string.Empty;
                if (File.Exists(destinationFileNode.RealPath))
                {
                    // The temp name is the destination path with the 32 hex digits of a new Guid
                    // appended, so it lies beside the original in the same folder and on the same
                    // drive.
                    tempfilename = destinationFileNode.RealPath + Guid.NewGuid().ToString("N");
                    try
                    {
                        File.Move(destinationFileNode.RealPath, tempfilename);
                        Logging.LogDebug("Renamed existing file '" + destinationFileNode.RealPath + "' to '" + tempfilename + "'");
                        targetMovedToTemp = true;
                    }
                    catch (Exception ex)
                    {
                        Logging.LogError("Unable to rename target file '" + destinationFileNode.RealPath + "' to temporary file '" + tempfilename + "': " + ex.Message);
                        return TLAPIResult.CapabilityOperationFileCreateFailedIterate;
                    }
                }
                // Target file already exists, but may be in a non-existing subdirectory
                var pathCreationResult = CreateRealPathIfNotExists(destinationFileNode.RealParentDirectory);
                // When the parent cannot be created, the original is moved back before the failure
                // code is returned; an exception other than access denial from that creation is
                // not caught here.
                if (pathCreationResult != TLAPIResult.HTTPResultSuccess)
                {
                    if (targetMovedToTemp)
                    {
                        try
                        {
                            File.Move(tempfilename, destinationFileNode.RealPath);
                        }
                        catch (Exception)
                        {
                            Logging.LogDebug("Unable to revert temporary file '" + tempfilename + "' to target file!");
                        }
                    }
                    return pathCreationResult;
                }

                // Move or copy into the destination path, which the rename above has already
                // vacated.
                try
                {
                    File.Delete(destinationFileNode.RealPath);
                    //Write contents and overwrite, throw if move hit a non-existing drive
                    if (isMoveOperation)
                    {
                        File.Move(RealPath, destinationFileNode.RealPath);
                    }
                    else
                    {
                        File.Copy(RealPath, destinationFileNode.RealPath);
                    }
                }
                catch (Exception ex)
                {
                    // Rollback: a partly written destination is deleted, then the temp file is
                    // moved back; if either step fails, the temp file stays in place and a server
                    // error is returned.
                    Logging.LogError("Unable to copy/move contents of source file stream to '" + destinationFileNode.RealPath + "': " + ex.Message);

                    // Reset to previous file
                    if (File.Exists(destinationFileNode.RealPath) && targetMovedToTemp)
                        try
                        {
                            File.Delete(destinationFileNode.RealPath);
                        }
                        catch (Exception)
                        {
                            Logging.LogDebug("Unable to delete failed target file '" + _realPath + "' or revert temporary file!");
                            return TLAPIResult.HTTPResultServerError;
                        }
                    if (targetMovedToTemp)

                        try
                        {
                            File.Move(tempfilename, destinationFileNode.RealPath);
                            targetMovedToTemp= false;
                        }
                        catch (Exception)
                        {
                            Logging.LogDebug("Unable to revert temporary file '" + tempfilename + "' to target file!");
                        return TLAPIResult.HTTPResultServerError;
                    }
                    return TLAPIResult.HTTPResultServerError;
                }
                // On success the temp copy of the old destination is discarded; a failed delete is
                // only logged and still reports success.
                if (targetMovedToTemp)
                {
                    try
                    {
                        File.Delete(tempfilename);
                    }
                    catch (Exception)
                    {
                        Logging.LogDebug("Unable to delete temporary file '" + tempfilename + "'!");
                    }
                }
                return TLAPIResult.HTTPResultSuccess;
            }
            else if (destinationFileNode != null // Source and target are FileSystemNodes...
                     && File.Exists(RealPath) // ...source is an existing file...
                     )
            {
                // Same drive, or a destination that does not exist yet: the parent folder is
                // created, an existing destination deleted, then the file moved or copied, with no
                // temp copy kept as in the cross-drive route.
                try
                {
                    //Write contents and overwrite, throw if move hit a non-existing drive
                    var pathCreationResult = CreateRealPathIfNotExists(destinationFileNode.RealParentDirectory);
                    if (pathCreationResult != TLAPIResult.HTTPResultSuccess)
                    {
                        return pathCreationResult;
                    }

                    if (File.Exists(RealPath) && File.Exists(destinationFileNode.RealPath))
                    {
                        File.Delete(destinationFileNode.RealPath);
                    }
                    if (isMoveOperation)
                    {
                        File.Move(RealPath, destinationFileNode.RealPath);
                    }
                    else
                    {
                        File.Copy(RealPath, destinationFileNode.RealPath);
                    }
                    return TLAPIResult.HTTPResultSuccess;
                }
                catch (Exception ex)
                {
                    // Any exception, including one from parent creation, is logged and mapped to a
                    // server error.
                    Logging.LogError("MoveCopyFile failed: source " + Id + ", destination " + destinationNode.Id + ": " + ex.Message);
                    return TLAPIResult.HTTPResultServerError;
                }
            }


            // Otherwise use a stream copy
            return base.MoveCopyFile(destinationNode, isMoveOperation, fileOperationState);
        }

        /// <summary>
        /// The drive that holds a real path: the longest drive name (mount point) it begins with,
        /// such as "C:\" on Windows or a memory card's "/storage/1234-ABCD/" on Android.
        /// </summary>
        private static string DriveOf(string path)
        {
            // Each drive name is normalized to end in the platform separator, e.g. "/" trims to ""
            // and becomes "/", which every absolute Unix path starts with, so the longest matching
            // mount point wins. Returns null when no drive name prefixes the path; matching is
            // ordinal and case-sensitive.
            return DriveInfo.GetDrives().Select(drive => drive.Name.TrimEnd('/', '\\') + Path.DirectorySeparatorChar)
                            .Where(name => path.StartsWith(name, StringComparison.Ordinal))
                            .OrderByDescending(name => name.Length).FirstOrDefault();
        }

        /// <summary>
        /// Directory.CreateDirectory creates every missing level and does nothing when the
        /// directory exists. Only access denial becomes a result code; other exceptions reach the
        /// caller.
        /// </summary>
        private static TLAPIResult CreateRealPathIfNotExists(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return TLAPIResult.HTTPResultSuccess;
            }
            catch (UnauthorizedAccessException)
            {
                return TLAPIResult.HTTPResultProxyAuthenticationFailed;
            }
        }
        /// <summary>
        /// Classifies a real path: "/" is the file system root, a path without a parent is a volume
        /// root typed by its drive, a directory is a special OS folder, the inbox or a plain
        /// folder, and anything else is a file. When these checks throw, e.g. for a path that does
        /// not exist, the path is compared with drive names and otherwise reported as OS_UNKNOWN.
        /// </summary>
        internal static FolderFileNode.FolderFileNodeType GetFolderFileNodeType(string path, Guid localInstanceId)
        {
            // Root node is file system root
            if (path == "/")
                return FolderFileNode.FolderFileNodeType.FS_ROOT;

            try
            {
                var directory = new DirectoryInfo(path);
                // A volume root gets its type from DriveInfo through
                // FolderFileNodeTypeFromDriveType.
                if (directory.Parent == null)
                {
                    // Volume root directory aka Drive
                    var drive = new DriveInfo(path);
                    return FolderFileNodeTypeFromDriveType(drive.DriveType);
                }

                // Check if path is a directory
                FileAttributes attr = File.GetAttributes(path);
                if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    // Exact, case-sensitive string match against the resolved special-folder
                    // paths, so a trailing '/' or different casing misses.
                    if (GetSpecialOSFolders().ContainsKey(path))
                    {
                        return GetSpecialOSFolders()[path];
                    }

                    // Skipped when no inbox component exists; a match needs exact string equality
                    // with the inbox path for the local instance.
                    if (ServerSingleton.Instance.Components.Inbox != null)
                    {
                        string inboxPathForUser = ServerSingleton.Instance.Components.Inbox.GetInboxNodePath(localInstanceId);
                        if (path == inboxPathForUser)
                            return FolderFileNode.FolderFileNodeType.FS_INBOX;
                    }
                    
                    // Not a special folder
                    return FolderFileNode.FolderFileNodeType.FS_FOLDER;
                }

                // Not a folder, but a file
                return FolderFileNode.FolderFileNodeType.FS_FILE;
            }
            catch (Exception)
            {
                // Drive detection
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    // Exact name match only, e.g. a drive named "D:\" matches "D:\" but not "D:".
                    if (drive.Name == path)
                    {
                        return FolderFileNodeTypeFromDriveType(drive.DriveType);
                    }
                }

                return FolderFileNode.FolderFileNodeType.OS_UNKNOWN;
            }
        }

    }
}
