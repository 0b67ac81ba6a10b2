/*
 * Wraps one file or folder node as seen by a single authenticated request, and puts the shared
 * work of concrete storage back ends here: license checks, downloads, zip streaming, share
 * creation and recursive move or copy. Derived classes supply the storage-specific parts
 * (ReadFile, SetFileContents, CreateDirectory, GetChildren, Delete, Exists, Rename, ScaledImage),
 * and the shared algorithms here call only those. Zip downloads and move/copy jobs each run on
 * their own background thread and return at once, a stream for the zip and an operation id for
 * move/copy. Move/copy progress lives in a SALMoveCopyState that the worker pushes to the
 * instance, and the client steers it by setting its Command. Conflicts and errors block the worker
 * in a polling loop until the client answers or 24 hours pass.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BaseServer.Core.Common;
using BaseServer.Core.DAL;
using BaseServer.Core.SAL.Operations;
using BaseServer.Core.TL;
using BaseServer.Core.TL.Helper;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Transfers;
using BaseServer.TransportObjects.PropertyPages;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.Helper;
using SharedClasses.RestTransportObjects.APIv1.User;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using SharedClasses.ServerCommunication;
using Size = BaseServer.TransportObjects.MediaServices.Size;
using SharedClasses.DependencyResolver;

namespace BaseServer.Core.SAL
{
    /// <summary>
    /// Every property that describes the node reads or writes the wrapped FolderFileNode, so
    /// changes made through this object show in the transport object returned by ToFolderFileNode.
    /// The request token decides licensing, permissions and which user shares are created for.
    /// </summary>
    public abstract class StorageNode : IStorageNode
    {
        /// <summary>
        /// Created once in the constructor from the node path and never replaced, so all property
        /// setters and ToFolderFileNode work on the same instance.
        /// </summary>
        private readonly FolderFileNode folderFileNode;
        /// <summary>
        /// Length of a GUID in "N" format, which has 32 hex digits and no dashes.
        /// RelativeRequestPath cuts this many characters off the front of Id.
        /// </summary>
        private static readonly int instanceIdLength;

        /// <summary>
        /// Formats Guid.Empty only to measure the fixed "N" length once for all instances; any GUID
        /// gives the same length.
        /// </summary>
        static StorageNode()
        {
            Guid guid = Guid.Empty;
            instanceIdLength = guid.ToString("N").Length;
        }

        /// <summary>
        /// Filled lazily by the DAL property on first use, so nodes that never touch the database
        /// never ask the provider for a DataAccess.
        /// </summary>
        private DataAccess _dal;
        /// <summary>
        /// Resolves other node paths into StorageNode instances and gives access to file-operation
        /// state, the instance owner id and data access.
        /// </summary>
        protected readonly StorageAccessProvider storageAccessProvider;
        #region Constructor

        /// <summary>
        /// The token is stored before the node is built, and the FolderFileNode gets only the path
        /// here; derived classes fill in its other fields through the setters below.
        /// </summary>
        protected StorageNode(string nodePath, VerifiedAuthenticationToken requestAuthToken,
                              StorageAccessProvider storageAccessProvider)
        {
            this.storageAccessProvider = storageAccessProvider;
            RequestAuthToken = requestAuthToken;

            folderFileNode = new FolderFileNode(nodePath);
        }

        /// <summary>
        /// Returns the wrapped object itself, not a copy, so later changes through this node stay
        /// visible to whoever holds the result.
        /// </summary>
        public FolderFileNode ToFolderFileNode()
        {
            return folderFileNode;
        }

        /// <summary>
        /// Splits on '/' and drops empty segments, then takes the second segment as the share name.
        /// For "/inst/photos/2019" the segments are inst, photos and 2019, so the result is
        /// "photos". A path with fewer than two segments gives an empty string.
        /// </summary>
        internal static string ShareNameFromNodePath(string nodePath)
        {
            var parts = nodePath.Split(new[] {'/'}, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length >= 2)
            {
                return parts[1];
            }
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// Lets a StorageNode be passed wherever a FolderFileNode is expected. A null node converts
        /// to null instead of throwing.
        /// </summary>
        public static implicit operator FolderFileNode(StorageNode s)
        {
            if (s == null)
            {
                return null;
            }
            return s.ToFolderFileNode();
        }


        public bool HasSubFolders
        {
            get { return folderFileNode.HasSubFolders; }
            set { folderFileNode.HasSubFolders = value; }
        }

        /// <summary>
        /// Runs the license rules in a fixed order and returns the first failure, or API_OK when
        /// all pass. Free licenses may not reach Samba or virtual storage nodes at all. Remote
        /// requests need a Business license on server editions and a paid license on domain-joined
        /// machines, and local requests skip both of those checks.
        /// </summary>
        protected TLAPIResponseFolderFileNode CheckLicense()
        {
            // Uses equality, not a flag test, so only a plain free license is rejected here.
            if (RequestAuthToken.License == LicenseType.FreeLicense && (Type == FolderFileNode.FolderFileNodeType.SambaStorageNode ||
                Type == FolderFileNode.FolderFileNodeType.VirtualStorageNode))
            {
                return new TLAPIResponseFolderFileNode(TLAPIResult.LICENSE_INVALID, "license_ext_net_drives");
            }

            // The check is "!= true", so remote rules apply whenever IsLocalAccess is not true.
            if (RequestAuthToken.IsLocalAccess != true)
            {
                // HasFlag lets a combined license that includes the Business bit pass on server
                // editions.
                if (OSDomainUtil.IsServerEdition())
                {
                    if (RequestAuthToken.License.HasFlag(LicenseType.BusinessLicense) != true)
                    {
                        Logging.LogDebug("IsServerEdition: " + RequestAuthToken.License + "   " + RequestAuthToken.UserID);
                        return new TLAPIResponseFolderFileNode(TLAPIResult.LICENSE_INVALID, "license_serveros");
                    }
                }
                if (OSDomainUtil.IsInDomain() && RequestAuthToken.License == LicenseType.FreeLicense)
                {
                    Logging.LogDebug("IsInDomain: " + RequestAuthToken.License + "   " + RequestAuthToken.UserID);
                    return new TLAPIResponseFolderFileNode(TLAPIResult.LICENSE_INVALID, "license_domain");
                }
            }

            // Tray notification only happens when a tray component is present, and only for guests
            // who are not the instance owner. It never affects the result.
            if(ServerSingleton.Instance.Components.Tray != null)
            {
                if(RequestAuthToken.UserID != storageAccessProvider.LocalInstanceOwnerId)
                {
                    if(RequestAuthToken.IsGuest)
                    {
                        ServerSingleton.Instance.Components.Tray.TrayMessage("Guest accessed files on this instance.");
                    }
                }
            }

            return new TLAPIResponseFolderFileNode(TLAPIResult.API_OK, "OK");
        }

        #region Property-Related Things [privat]

        /// <summary>
        /// The verified token of the caller. Derived classes may replace it, and every permission
        /// and license decision here reads it.
        /// </summary>
        public VerifiedAuthenticationToken RequestAuthToken { get; protected set; }

        #endregion

        #region Thumbnail Stuff


        /// <summary>
        /// A square icon is a ScaledImage with equal width and height and no aspect-ratio keeping.
        /// The caller disposes the stream, as with ScaledImage.
        /// </summary>
        public Stream SquareIcon(int squareWidth, bool useDiskCache)
        {
            return ScaledImage(squareWidth, squareWidth, false, useDiskCache);
        }

        /// <summary>
        /// Access permissions if an user get to access a share on an other server instance.
        /// </summary>
        public StorageAccessPermissions Permissions
        {
            get { return folderFileNode.Permissions; }
            set { folderFileNode.Permissions = value; }
        }
        #endregion



        #region Download
        /// <summary>
        /// Fills the tlDownloadResponse struct in preparation to a file transfer.
        /// </summary>
        /// <param name="flatZip">If multiple files are selected, put all of them flattened in root of zip file.</param>
        /// <param name="selectedChildNodeNames">Paths of the nodes to be sent; a single existing file is sent directly, everything else is packed in a zip.</param>
        /// <returns>A struct with necessary data for the file transfer.</returns>
        public virtual TLDownloadResponse Download(bool flatZip, string[] selectedChildNodeNames)
        {
            // A null selection is rejected. An empty array skips the single-file path and yields
            // an empty zip.
            if(selectedChildNodeNames == null)
                return new LocalTLDownloadResponse(TLAPIResult.API_E_BAD_REQUEST);
            
            // download a single file directly if only one file is selected
            if(selectedChildNodeNames.Length == 1)
            {
                // A single selected entry is resolved through the provider with this request's
                // token, so the node's own permissions apply instead of this node's.
                var sN = storageAccessProvider.GetStorageAccess(selectedChildNodeNames[0], RequestAuthToken);
                // Only an existing file is streamed raw with its known size. A single folder, or a
                // path that is neither file nor directory, falls through to the zip path below.
                if(sN.IsFile && sN.Exists)
                {
                    Stream httpContent = sN.ReadFile();
                    return new LocalTLDownloadResponse(
                                    TLAPIResult.API_OK,
                                    sN.Title,
                                    sN.FileSize,
                                    httpContent);
                }
                else if(sN.IsFile && !sN.Exists)
                {
                    // A missing single file fails at once instead of producing an empty zip.
                    return new LocalTLDownloadResponse(TLAPIResult.API_E_FOLDERFILENODE_NOT_EXIST);
                }
            }

            //  put all selected child nodes to queue
            var nodeQueue = new Queue<string>();
            // Copies the selection into a queue that ZipStream drains and extends with folder
            // children.
            foreach(var childName in selectedChildNodeNames)
                nodeQueue.Enqueue(childName);

            // download multiple files as ZIP-archive
            string httpContentType = String.Format("{0} Raldelix Files.zip", nodeQueue.Count);
            // The string is used as the download title, for example "3 … Files.zip" for three
            // selected entries, even though the variable name says content type.
            ConsumerProducerStream cps = ZipStream(nodeQueue, flatZip);
            // Size is -1 because the zip is written while the client reads it, so its length is
            // not known in advance.
            return new LocalTLDownloadResponse(
                            TLAPIResult.API_OK,
                            httpContentType,
                            -1,
                            cps.ConsumerStream);
        }

        /// <summary>
        /// Virtual so derived nodes can compute the size themselves. MoveCopyTreeNode adds it to
        /// ReceivedBytes after each file.
        /// </summary>
        public virtual long FileSize
        {
            get { return folderFileNode.FileSize; }
            set { folderFileNode.FileSize = value; }
        }

        /// <summary>
        /// Starts a background producer that writes a zip into the ProducerStream of a new
        /// ConsumerProducerStream and returns the stream at once; the caller reads from
        /// ConsumerStream. The queue passed in is drained, and folder children are appended to it,
        /// so the archive is built breadth-first. Writing stops early when the consumer closes its
        /// side.
        /// </summary>
        public ConsumerProducerStream ZipStream(Queue<string> nodes, bool flatZip)
        {
            var inOutStream = new ConsumerProducerStream();

            Logging.LogDebug("Writing zip file");
            // A background thread, so an abandoned download never keeps the process alive.
            var thread = new Thread(() =>
            {
                try
                {
                    // Taken from the first dequeued node only. Every later entry path is made
                    // relative to that node's parent folder.
                    string basePath = null;
                    // Names already written to the zip. It is used to give flat entries unique
                    // names and to record empty folders.
                    var entriesDone = new List<string>();
                    bool zipFailed = false;
                    // The zip writer is resolved through the dependency resolver and writes
                    // straight into the producer side of the pipe.
                    IZip zip = Resolver.Resolve<IZip>().CreateZip(inOutStream.ProducerStream);
                    try
                    {
                        // The loop ends when the queue is empty or, through the break statements,
                        // when the consumer has gone away.
                        while (nodes.Count > 0)
                        {
                            string nPath = nodes.Dequeue();
                            // Each path is resolved with the request token, so nodes the user
                            // cannot reach fail as they would in a normal listing.
                            StorageNode file = storageAccessProvider.GetStorageAccess(nPath, RequestAuthToken);

                            // For Id "inst/share/docs/a.txt" the parts are inst, share, docs and
                            // a.txt, so basePath becomes "inst/share/docs". Removing it later
                            // leaves "/a.txt" as the entry path.
                            if (basePath == null)
                            {
                                var parts = file.Id.Split('/');
                                basePath = string.Join("/", parts, 0, parts.Length - 1);
                            }
                            // Missing nodes are skipped without a log entry. basePath was already
                            // set above, even from a missing first node.
                            if (!file.Exists)
                            {
                                continue;
                            }

                            // A folder with children adds no entry of its own; its children are
                            // queued and the folder appears implicitly in their entry paths.
                            if (file.IsDirectory)
                            {
                                TLAPIResponseFolderFileNode children = file.GetChildren();
                                if (children.Result == TLAPIResult.API_OK)
                                {
                                    var children2 = children.ResultList;
                                    // Only an empty folder gets an explicit directory entry,
                                    // because otherwise it would vanish from the archive.
                                    if (children2.Any())
                                    {
                                        foreach (var childNode in children2)
                                        {
                                            nodes.Enqueue(childNode.Id);
                                        }
                                    }
                                    else
                                    {
                                        var zipEntryPath = file.Id.Replace(basePath, string.Empty);
                                        zip.PutDirectory(zipEntryPath);
                                        entriesDone.Add(zipEntryPath);

                                        try
                                        {
                                            // Checks whether the reader closed the stream before
                                            // flushing. Writing to a closed pipe surfaces as
                                            // EndOfStreamException, which is caught and also ends
                                            // the loop.
                                            if(inOutStream.IsClosedByConsumer)
                                                break;
                                            zip.Flush();
                                        }
                                        catch(EndOfStreamException)
                                        {
                                            break;
                                        }
                                        
                                        
                                    }
                                }
                                else
                                {
                                    // If listing the children fails, the folder's contents are
                                    // left out of the zip and the rest of the queue is still
                                    // processed.
                                    Logging.LogError("Error when creating zip: Could not get children for node {0}", file.Id);
                                }
                            }
                            else
                            {
                                // The using block disposes the source stream even when the entry
                                // is skipped or writing stops early.
                                using (Stream itemInStream = file.ReadFile())
                                {
                                    if (itemInStream == null)
                                    {
                                        Logging.LogError("Skipping <{0}> while creating zip file: Could not read this file.", file.Id);
                                    }
                                    else
                                    {
                                        try
                                        {
                                            DateTime dateTime;
                                            // Timestamps in 1970 or earlier are treated as unset
                                            // and replaced with the current local time for the zip
                                            // entry.
                                            if (file.UpdatedAt.Year > 1970)
                                                dateTime = file.UpdatedAt;
                                            else
                                                dateTime = DateTime.Now;

                                            // write extension to guarantee that the app recognizes the file
                                            if (flatZip)
                                            {
                                                // In flat mode all files go to the archive root
                                                // under their titles, and a counter is added before
                                                // the extension on a name clash.
                                                string entryOrig = file.Title;
                                                int i = 1;
                                                // For "a.txt" the last dot segment is "txt", so
                                                // extension becomes ".txt" and pureTitle "a". For
                                                // "README" the split returns the whole title, so the
                                                // extension is empty. For "x.tar.gz" only ".gz" is
                                                // kept as the extension.
                                                String extension = file.Title.Split('.').Last();
                                                if(extension.Length == file.Title.Length)
                                                    extension = String.Empty;
                                                else
                                                    extension = "." + extension;
                                                string pureTitle = file.Title.Substring(0,file.Title.Length - extension.Length);

                                                // The counter starts at 2 for the first clash: a
                                                // second "a.txt" becomes "a2.txt", a third "a3.txt".
                                                // The title that actually gets used is recorded.
                                                while (entriesDone.Contains(entryOrig))
                                                {
                                                    i++;
                                                    entryOrig = pureTitle + i + extension;
                                                }
                                                zip.PutNextFile(entryOrig, dateTime);
                                                entriesDone.Add(entryOrig);

                                            }
                                            else
                                            {
                                                // Removes the base path, then puts the node's Title
                                                // in place of the last Id segment, so the entry
                                                // shows the display name even when the Id segment
                                                // differs. string.Replace changes every occurrence
                                                // of that segment text in the path.
                                                string entryPath = file.Id.Replace(basePath, string.Empty);
                                                var itemName = file.Title;

                                            
                                                entryPath = entryPath.Replace(entryPath.Split('/').Last(), itemName);
                                                // Zip entry names must not start with '/'. For
                                                // "/sub/a.txt" the result is "sub/a.txt".
                                                while (entryPath.StartsWith("/", StringComparison.Ordinal))
                                                    entryPath = entryPath.Substring(1);

                                                zip.PutNextFile(entryPath, dateTime);

                                            }
                                            
                                        }
                                        catch (Exception ex)
                                        {
                                            Logging.LogError("Skipping <{0}> while creating zip file: {1}.", file.Id, ex.Message);
                                            continue;
                                        }

                                        // Copies the file in 256 KiB chunks.
                                        var b = new byte[256 * 1024];
                                        int count;
                                        while ((count = itemInStream.Read(b, 0, b.Length)) > 0)
                                        {
                                            // Backpressure: waits in 50 ms steps while the pipe
                                            // buffer is full, so a slow reader limits memory use.
                                            // It stops waiting if the reader closes.
                                            while (inOutStream.BufferFull && !inOutStream.IsClosedByConsumer)
                                            {
                                                Thread.Sleep(50);
                                            }
                                            
                                            try
                                            {
                                                // Flushing after every chunk makes the data
                                                // available to the reader at once instead of holding
                                                // it in the zip writer.
                                                if(!inOutStream.IsClosedByConsumer)
                                                {
                                                    zip.Write(b, 0, count);
                                                    zip.Flush();
                                                }
                                                else
                                                {
                                                    break;
                                                }
                                                
                                            }
                                            catch(EndOfStreamException)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // Checked after every node, so a closed consumer stops the queue even
                            // between files.
                            if (inOutStream.IsClosedByConsumer)
                            {
                                Logging.LogInfo("Zip file creation aborted: Consumer closed stream.");
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogError("Unable to create zip file: {0}.", ex.Message);
                        zipFailed = true;
                    }
                    // The archive is finished (flush, then close) only if the reader is still
                    // there and no exception ended the loop. Otherwise the partial archive is left
                    // unfinished.
                    if(zip != null)
                    {
                        try
                        {
                            if (!inOutStream.IsClosedByConsumer && !zipFailed)
                            {
                                zip.Flush();
                                zip.Close();
                            }
                        }
                        catch (Exception ec)
                        {
                            Logging.LogError("Error closing Zip: " + ec);
                        }
                    }
                    // ProducerClose marks end of data so the consumer's reads finish. It is
                    // skipped when the consumer already closed its side.
                    if(!inOutStream.IsClosedByConsumer)
                    {
                        inOutStream.ProducerClose();
                        Logging.LogDebug("Done.");
                    }
                }
                catch(Exception ex)
                {
                    Logging.LogError(ex.StackTrace);
                }
            })
            {
                // The thread name makes the producer easy to spot in debuggers and thread dumps.
                Name = "Zip-Stream Thread",
                IsBackground = true
            };
            thread.Start();
            return inOutStream;
        }


        #endregion

        #region Property-Related Things

        /// <summary>
        /// Gets the type of FolderFileNode or sets it depending on implementing class.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public FolderFileNode.FolderFileNodeType Type
        {
            get { return folderFileNode.Type; }
            set { folderFileNode.Type = value; }
        }

        /// <summary>  is this a file or a folder>  </summary>
        /// <value>  true: this node is a file; false: node is a folder. </value>
        public bool IsFile
        {
            get { return folderFileNode.IsFile; }
        }

        /// <summary>
        /// Whether an image preview is available for this node.
        /// </summary>
        public bool ImagePreview
        {
            get { return folderFileNode.ImagePreview; }
            set { folderFileNode.ImagePreview = value; }
        }

        /// <summary>
        /// is the name of the share that is represented by this instance of storage node 
        /// or an empty string if this node doesn't represent a share.
        /// </summary>
        protected string ShareName
        {
            // The share name is the second segment of Id, or an empty string when Id has fewer
            // than two segments.
            get { return ShareNameFromNodePath(Id); }
        }

        /// <summary>  Id: path to this node  </summary>
        /// <value>  path to this node - built from the services instance guids and relative path </value>
        /// <remarks> example: "storageInstanceGuid1/storageinstanceGuid2/relative Path"</remarks>
        public string Id
        {
            get { return folderFileNode.Id; }
        }

        /// <summary>  isDirectory  </summary>
        /// <value>  true if this node is a directory; false if it is a file </value>
        public virtual bool IsDirectory
        {
            get { return folderFileNode.IsDirectory; }
            set { folderFileNode.IsDirectory = value; }
        }

        /// <summary>
        /// A short description of what kind of file type this file really is.
        /// </summary>
        protected string DocTypeName
        {
            set { folderFileNode.DocTypeName = value; }
        }

        /// <summary>
        /// True if this node is a file with a known image extension.
        /// </summary>
        protected bool HasPreview
        {
            get
            {
                if (IsFile)
                {
                    // The title is upper-cased with the invariant culture and compared by suffix
                    // only. For example "photo.jpeg" becomes "PHOTO.JPEG", which ends with "JPEG",
                    // so the node has a preview.
                    string[] imageExtensions = { "BMP", "GIF", "EXIF", "JPG", "PNG", "TIFF", "JPEG", "TIF" };
                    foreach (string imageExtension in imageExtensions)
                    {
                        if (Title.ToUpper(CultureInfo.InvariantCulture).EndsWith(imageExtension, StringComparison.Ordinal))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// is a list containing some additional data
        /// </summary>
        protected Dictionary<FolderFileNode.FolderFileProperty, string> Properties
        {
            set { folderFileNode.Properties = value; }
        }

        /// <summary>  Title  </summary>
        /// <value>  name of this folder or file  </value>
        public string Title
        {
            get { return folderFileNode.Title; }
            set { folderFileNode.Title = value; }
        }
        /// <summary>
        /// if true the file or dictionary will be shown as a System-element
        /// </summary>
        protected virtual bool System
        {
            get { return false; }
        }

        /// <summary>
        /// If the file or dictionary should be displayed as hidden.
        /// </summary>
        protected virtual bool Hidden
        {
            get { return false; }
        }

        /// <summary>
        /// If this node cannot be modified but preserve-able.
        /// </summary>
        protected virtual bool WriteProtected
        {
            get { return false; }
        }

        #endregion

        #region Misc. Methods [protected]

        /// <summary>
        ///   Creates shares of this node for the given receivers.
        /// </summary>
        public abstract TLAPIResponseCreateShares CreateShare(string[] shareReceiverEmails, StorageAccessPermissions access);
        /// <summary>
        ///   Creates shares of a node for the given receivers and registers them at the root server.
        /// </summary>
        protected TLAPIResponseCreateShares CreateShare(string[] shareReceiverEmails, StorageAccessPermissions permissions, FolderFileNode.FolderFileNodeType storageType, string title, string path, DataAccess dataAccess)
        {
            // dataAccess, the receiver list and at least one receiver are required. Validation
            // happens before any per-receiver work.
            if (dataAccess == null || shareReceiverEmails == null || shareReceiverEmails.Length == 0)
            {
                return new TLAPIResponseCreateShares(TLAPIResult.API_E_BAD_REQUEST);
            }
            string machineName = string.Empty;
            // Receivers see the share named "<machine> > <title>". For local drive nodes the title
            // alone is used.
            machineName = OSHelper.GetMachineName() + " > " + title;

            if (FolderFileNode.FolderFileNodeType.LocalDriveNode.Equals(storageType))
            {
                machineName = title;
            }

            // Only the instance owner, local callers or holders of All permissions may share. The
            // permission check runs before any receiver is contacted.
            if (!UserHasFullPermissions())
            {
                return new TLAPIResponseCreateShares(TLAPIResult.API_E_UNAUTHORIZED,
                                                     "Missing permissions to create a share for this folder.");
            }
            // One result slot per receiver, in the same order as shareReceiverEmails. counter is
            // advanced on every path so the slots stay aligned.
            TLAPIResult[] apiResults = new TLAPIResult[shareReceiverEmails.Length];
            int counter = 0;


            bool success = true;

            foreach (string email in shareReceiverEmails)
            {
                // An invalid address only fails its own slot; the other receivers are still
                // processed.
                if (Tools.IsValidEmail(email) != true)
                {
                    success = false;
                    apiResults[counter] = TLAPIResult.API_E_BAD_REQUEST;
                    counter++;
                    continue;
                }

                // Asks the root server whether the address belongs to a registered user. A null
                // result or an empty UserID is treated as unregistered.
                UserTransportObj user = RootServerCommunicator.RequestUserDetails(email);

                // For unregistered users a pending share is stored locally, and the root server
                // keeps the invitation under the email address. An empty GUID from the data layer
                // means no share was created and is reported as NODE_ALREADY_EXISTING.
                if (user == null || user.UserID == Guid.Empty)
                {
                    //no user with this email exists so the server has to be notified and store infos about the shared instance for this email address.
                    Guid instanceGuidUnRegistered = dataAccess.CreateShareForUnregisteredUser(title, storageType, path, permissions);
                    // send share to server
                    if (!instanceGuidUnRegistered.Equals(Guid.Empty))
                    {
                        // Sends the pending share together with this node's instance id and the
                        // sharing user's id so the root server can link it once the receiver
                        // registers.
                        var sndShareSuccessfully =
                            RootServerCommunicator.CreateShareForUnregisteredUser(
                                RequestAuthToken,
                                email,
                                machineName,
                                instanceGuidUnRegistered,
                                FolderFileNode.InstanceIDFromNodePath(Id),
                                RequestAuthToken.UserID);
                        if (!sndShareSuccessfully)
                        {
                            success = false;
                            apiResults[counter] = TLAPIResult.API_E_FAILED_OPERATION;
                            counter++;
                            continue;
                        }
                        apiResults[counter] = TLAPIResult.API_OK;
                        counter++;
                        continue;
                    }
                    success = false;
                    apiResults[counter] = TLAPIResult.API_E_NODE_ALREADY_EXISTING;
                    counter++;
                    continue;
                }

                // Registered users get a fresh instance GUID for their share. The same GUID is
                // stored locally and sent to the root server.
                Guid instanceGuid = Guid.NewGuid();
                if (user != null && user.UserID != Guid.Empty)
                {

                    TLAPIResult createShareResult = dataAccess.CreateShare(title, storageType, path, user.UserID,
                                                                        permissions, instanceGuid);
                    if (createShareResult == TLAPIResult.API_OK)
                    {
                        // Access is registered at the root server only after the local share was
                        // created. The return value of this call does not change the slot's
                        // result.
                        RootServerCommunicator.AddGeneralAccessToInstance(RequestAuthToken, FolderFileNode.InstanceIDFromNodePath(Id), email, instanceGuid,
                                                                          machineName);
                    }
                    else
                    {
                        success = false;
                    }
                    apiResults[counter] = createShareResult;
                    counter++;

                    continue;
                }
                success = false;
                apiResults[counter] = TLAPIResult.API_E_FAILED_OPERATION;
                counter++;
            }
            // One failed receiver is enough to turn the whole result into API_E_UNKNOWN with the
            // per-receiver array. On full success no array is returned.
            if (success)
            {
                return new TLAPIResponseCreateShares(TLAPIResult.API_OK);
            }
            return new TLAPIResponseCreateShares(TLAPIResult.API_E_UNKNOWN, apiResults);
        }


        #region Move & Copy

        /// <summary>
        /// Called on the source node after a child operation failed. With ContinueAll set it
        /// returns Continue at once. Otherwise it marks the operation ClientActionRequired with the
        /// error, then polls until the client sets a Command or 24 hours pass. The flags are passed
        /// by ref so a ContinueAll answer lasts for the rest of the operation.
        /// </summary>
        private FileOpUserCommand ContinueCheck(ref FileOpFlag fileOperationFlags, string fileOperationId,
                                                TLAPIResult error)
        {
            if ((fileOperationFlags & FileOpFlag.ContinueAll) == FileOpFlag.ContinueAll)
            {
                Logging.LogDebug("Ignoring error.");
                return FileOpUserCommand.ContinueOperation;
            }
            Logging.LogDebug("Error occurred. Cancel or Ignore?");

            SALFileOperationStateInternal currentFileOperationState =
                storageAccessProvider.GetInternalFileOperationState(fileOperationId);
            // These changes are published by UpdateFileOperationState inside the polling loop, and
            // that is how the client learns it must answer.
            currentFileOperationState.State = FileOpState.ClientActionRequired;
            currentFileOperationState.Result = error;

            Stopwatch timeoutWatch = new Stopwatch();
            timeoutWatch.Start();
            // global timeout after 24h
            TimeSpan absoluteTimeout = new TimeSpan(0, 0, 24 * 60, 0, 0);

            var command = FileOpUserCommand.Default;
            // The loop ends only when the client writes a non-default Command into the shared
            // state object or the timeout hits. State is pushed again on every pass.
            while (currentFileOperationState.Command == FileOpUserCommand.Default)
            {
                storageAccessProvider.UpdateFileOperationState(fileOperationId, currentFileOperationState);
                Thread.Sleep(new TimeSpan(300));
                // The TimeSpan uses the (days, hours, minutes, seconds, ms) form with 1440
                // minutes, which is 24 hours.
                if (timeoutWatch.Elapsed >= absoluteTimeout)
                {
                    currentFileOperationState.Command = FileOpUserCommand.Default;
                    break;
                }
            }

            // Every branch resets Command to Default so the next prompt starts clean. A timeout
            // gives Aborted, and an explicit Abort gives Deleting, which makes MoveCopyTreeNode
            // stop at its next check.
            switch (currentFileOperationState.Command)
            {
                case FileOpUserCommand.Default:
                    Logging.LogDebug("Timeout!");
                    currentFileOperationState.State = FileOpState.Aborted;
                    currentFileOperationState.Command = FileOpUserCommand.Default;
                    command = FileOpUserCommand.Abort;
                    break;
                case FileOpUserCommand.Abort:
                    Logging.LogDebug("Cancel.");
                    currentFileOperationState.State = FileOpState.Deleting;
                    currentFileOperationState.Command = FileOpUserCommand.Default;
                    command = FileOpUserCommand.Abort;
                    break;
                case FileOpUserCommand.ContinueOperation:
                    Logging.LogDebug("Continue.");
                    currentFileOperationState.State = FileOpState.Running;
                    currentFileOperationState.Command = FileOpUserCommand.Default;
                    command = FileOpUserCommand.ContinueOperation;
                    break;
                // Turns ContinueAll into a Continue result and sets the flag, so later errors in
                // this operation never prompt again.
                case FileOpUserCommand.ContinueAll:
                    Logging.LogDebug("Continue and ignore all following errors.");
                    fileOperationFlags = fileOperationFlags | FileOpFlag.ContinueAll;
                    currentFileOperationState.State = FileOpState.Running;
                    currentFileOperationState.Command = FileOpUserCommand.Default;
                    command = FileOpUserCommand.ContinueOperation;
                    break;
                // Any other answer, such as Skip or Rename, which do not fit an error prompt, is
                // treated as Abort.
                default:
                    currentFileOperationState.State = FileOpState.Deleting;
                    currentFileOperationState.Command = FileOpUserCommand.Default;
                    command = FileOpUserCommand.Abort;
                    break;
            }

            return command;
        }


        /// <summary>
        /// Called on the destination node. It decides whether the source may be written there:
        /// Overwrite means go ahead, and also covers a destination that does not exist yet.
        /// Standing Skip, Rename, Overwrite or Merge flags answer without asking. Otherwise the
        /// conflict type is published and the client's answer is awaited for up to 24 hours.
        /// </summary>
        private FileOpUserCommand OverwriteCheck(ref FileOpFlag fileOperationFlags, string fileOperationId)
        {
            // OverwriteAll applies only to files and MergeAll only to folders, so a standing
            // answer for one kind never decides a conflict of the other kind.
            if (!Exists ||
                (IsFile && (fileOperationFlags & FileOpFlag.OverwriteAll) == FileOpFlag.OverwriteAll) ||
                (IsDirectory && (fileOperationFlags & FileOpFlag.MergeAll) == FileOpFlag.MergeAll))
            {
                // No overwrite required.
                return FileOpUserCommand.Overwrite;
            }

            SALFileOperationStateInternal currentFileOperationState =
                storageAccessProvider.GetInternalFileOperationState(fileOperationId);
            // SkipAll records the destination Id as skipped before returning.
            if ((fileOperationFlags & FileOpFlag.SkipAll) == FileOpFlag.SkipAll)
            {
                currentFileOperationState.AddFailedNode(Id, TLAPIResult.API_E_FILEOPERATION_SKIPPED);
                return FileOpUserCommand.Skip;
            }

            if ((fileOperationFlags & FileOpFlag.RenameAll) == FileOpFlag.RenameAll)
            {
                return FileOpUserCommand.Rename;
            }

            // The conflict state tells the client what it is overwriting. System wins over
            // WriteProtected, and WriteProtected over Hidden.
            FileOpState fileOpState = FileOpState.Invalid;
            if (IsFile)
            {
                if (System)
                {
                    fileOpState = FileOpState.ConflictFileExistsSystem;
                }
                else if (WriteProtected)
                {
                    fileOpState = FileOpState.ConflictFileExistsWriteProtected;
                }
                else if (Hidden)
                {
                    fileOpState = FileOpState.ConflictFileExistsHidden;
                }
                else
                {
                    fileOpState = FileOpState.ConflictFileExists;
                }
            }
            else if (IsDirectory)
            {
                if (System)
                {
                    fileOpState = FileOpState.ConflictDirectoryExistsSystem;
                }
                else if (WriteProtected)
                {
                    fileOpState = FileOpState.ConflictDirectoryExistsWriteProtected;
                }
                else if (Hidden)
                {
                    fileOpState = FileOpState.ConflictDirectoryExistsHidden;
                }
                else
                {
                    fileOpState = FileOpState.ConflictDirectoryExists;
                }
            }

            // A prompt is raised only if no command is already waiting. If one is pending, the
            // method goes straight to the final Abort.
            if (currentFileOperationState.Command == FileOpUserCommand.Default)
            {
                currentFileOperationState.State = fileOpState;
                Logging.LogDebug("Overwrite/Rename/Skip ?");
                Stopwatch timeoutWatch = new Stopwatch();
                timeoutWatch.Start();
                // global timeout after 24h
                TimeSpan absoluteTimeout = new TimeSpan(0, 0, 24 * 60, 0, 0);

                // Same polling scheme as ContinueCheck: push state, sleep, and stop on a client
                // answer or after 24 hours.
                while (currentFileOperationState.Command == FileOpUserCommand.Default)
                {
                    storageAccessProvider.UpdateFileOperationState(fileOperationId, currentFileOperationState);
                    Thread.Sleep(new TimeSpan(300));
                    if (timeoutWatch.Elapsed >= absoluteTimeout)
                    {
                        currentFileOperationState.Command = FileOpUserCommand.Default;
                        break;
                    }
                }

                // The "All" answers set the matching flag so later conflicts of that kind are
                // decided without a prompt. Each answer resets Command to Default.
                switch (currentFileOperationState.Command)
                {
                    case FileOpUserCommand.Default:
                        Logging.LogDebug("Timeout! Abort operation...");
                        currentFileOperationState.State = FileOpState.Aborted;
                        currentFileOperationState.Command = FileOpUserCommand.Default;
                        return FileOpUserCommand.Abort;
                    case FileOpUserCommand.RenameAll:
                        Logging.LogDebug("Rename all.");
                        currentFileOperationState.State = FileOpState.Running;
                        currentFileOperationState.Command = FileOpUserCommand.Default;
                        fileOperationFlags = fileOperationFlags | FileOpFlag.RenameAll;
                        return FileOpUserCommand.Rename;
                    case FileOpUserCommand.Rename:
                        Logging.LogDebug("Rename.");
                        currentFileOperationState.State = FileOpState.Running;
                        currentFileOperationState.Command = FileOpUserCommand.Default;
                        return FileOpUserCommand.Rename;
                    case FileOpUserCommand.SkipAll:
                        Logging.LogDebug("Skip all.");
                        currentFileOperationState.State = FileOpState.Running;
                        currentFileOperationState.Command = FileOpUserCommand.Default;
                        fileOperationFlags = fileOperationFlags | FileOpFlag.SkipAll;
                        return FileOpUserCommand.Skip;
                    case FileOpUserCommand.Skip:
                        Logging.LogDebug("Skip.");
                        currentFileOperationState.State = FileOpState.Running;
                        currentFileOperationState.Command = FileOpUserCommand.Default;
                        return FileOpUserCommand.Skip;
                    // OverwriteAll turns into OverwriteAll for files and MergeAll for folders,
                    // based on the kind of node now in conflict.
                    case FileOpUserCommand.OverwriteAll:
                        Logging.LogDebug("Overwrite all.");
                        currentFileOperationState.State = FileOpState.Running;
                        currentFileOperationState.Command = FileOpUserCommand.Default;
                        if (IsFile)
                        {
                            fileOperationFlags = fileOperationFlags | FileOpFlag.OverwriteAll;
                        }
                        else if (IsDirectory)
                        {
                            fileOperationFlags = fileOperationFlags | FileOpFlag.MergeAll;
                        }
                        return FileOpUserCommand.Overwrite;
                    case FileOpUserCommand.Overwrite:
                        Logging.LogDebug("Overwrite.");
                        currentFileOperationState.State = FileOpState.Running;
                        currentFileOperationState.Command = FileOpUserCommand.Default;
                        return FileOpUserCommand.Overwrite;
                    // Abort sets the state to Deleting, which makes MoveCopyTreeNode return
                    // aborted at its next entry.
                    case FileOpUserCommand.Abort:
                        Logging.LogDebug("Operation cancelled!");
                        currentFileOperationState.State = FileOpState.Deleting;
                        currentFileOperationState.Command = FileOpUserCommand.Default;
                        return FileOpUserCommand.Abort;
                }
            }
            // Reached when a command was already pending or the client sent a command this switch
            // does not handle; both end the operation.
            return FileOpUserCommand.Abort;
        }

        /// <summary>
        /// A move is a copy followed by deleting the source, and the source is deleted only after
        /// the copy succeeded. If that delete fails the copy stays in place and the result is
        /// API_E_FILENODE_NOT_DELETED.
        /// </summary>
        protected virtual TLAPIResult MoveCopyFile(StorageNode destinationNode, bool isMoveOperation,
                                                   SALMoveCopyState fileOperationState)
        {
            var result = CopyFile(destinationNode, fileOperationState);

            // Delete(false) removes the source permanently instead of sending it to the recycle
            // bin.
            if (isMoveOperation && result == TLAPIResult.API_OK)
            {
                var resultDelete = Delete(false);
                if (resultDelete.Result != TLAPIResult.API_OK)
                {
                    return TLAPIResult.API_E_FILENODE_NOT_DELETED;
                }
            }
            

            return result;
        }

        /// <summary>
        /// Streams this node's content into the destination through the destination's own
        /// SetFileContents, so each back end handles its own write side. The source modification
        /// time is passed along.
        /// </summary>
        protected virtual TLAPIResult CopyFile(StorageNode destinationNode, SALMoveCopyState fileOperationState)
        {
            if (destinationNode == null)
            {
                return TLAPIResult.API_E_BAD_REQUEST;
            }
            // The source stream is disposed once the destination has consumed it. An unreadable
            // source returns API_E_FILE_READ_FAILED without touching the destination.
            using (var httpContentSource = ReadFile())
            {
                if (httpContentSource != null)
                {
                    TLAPIResponse RS = destinationNode.SetFileContents(httpContentSource, UpdatedAt, fileOperationState);
                    return RS.Result;
                }
                Logging.LogError("CopyFile: Could not read file {0}", Id);
            }
            return TLAPIResult.API_E_FILE_READ_FAILED;
        }

        /// <summary>
        /// Copies or moves one tree level into destinationPath and then recurses into its children.
        /// A tree with a null node is the synthetic root, and only its children are processed.
        /// Every exit adds this subtree's nodes to ProcessedNodes, either one at a time or
        /// tree.numNodes at once when the subtree is given up, so progress can reach TotalNodes.
        /// The flags are shared by ref across the whole recursion.
        /// </summary>
        internal static TLAPIResult MoveCopyTreeNode(Instance localInstance,
                                                     StorageNodeTree tree,
                                                     string destinationPath,
                                                     ref FileOpFlag fileOperationFlags,
                                                     string fileOperationId,
                                                     SALMoveCopyState fileOperationState,
                                                     Stopwatch stopWatch,
                                                     bool isMoveOperation,
                                                     VerifiedAuthenticationToken requestAuthToken)
        {
            // At most about once per second the state is pushed and an Abort command is picked up.
            // The stopwatch is shared across all recursive calls, so the interval counts for the
            // whole operation and not per node.
            if (stopWatch.ElapsedMilliseconds >= 1000)
            {
                stopWatch.Restart();
                // Update current state
                localInstance.UpdateFileOperationState(fileOperationId, fileOperationState);

                // Check whether we retrieved an Abort command
                if (fileOperationState.Command == FileOpUserCommand.Abort)
                {
                    fileOperationState.Command = FileOpUserCommand.Default;
                    // abort operation
                    fileOperationState.CancelOperation();
                }
            }


            // Deleting is set by CancelOperation and by an Abort answer, so every later call in
            // the recursion returns at once.
            if (fileOperationState.State == FileOpState.Deleting)
            {
                return TLAPIResult.API_E_FILEOPERATION_ABORTED;
            }

            string localPath = string.Empty;
            bool removeParent = false;
            bool nodeAlreadyExistsBefore = false;

            // localPath starts as the source title and may be replaced by a rename. Children are
            // placed under whatever name is finally used.
            if (tree.node != null)
            {
                localPath = tree.node.Title;
                fileOperationState.CurrentItem = tree.node.Title;
                if (tree.node.IsFile)
                {
                    fileOperationState.CurrentItemSize = tree.node.FileSize;
                }

                // The destination is this node's title appended to the parent's target path, for
                // example "dest/docs" + "/" + "a.txt".
                string destUrl = destinationPath + '/' + localPath;

                // create path
                StorageNode destinationChild = null;
                // A failure to resolve the destination counts the whole subtree as processed and
                // reports FILE_EXISTS for the source Id.
                try
                {
                    destinationChild = localInstance.GetStorageAccessProvider(destUrl, requestAuthToken);
                }
                catch
                {
                    fileOperationState.AddFailedNode(tree.node.Id, TLAPIResult.API_E_FILE_EXISTS);
                    fileOperationState.ProcessedNodes = fileOperationState.ProcessedNodes +
                                                        tree.numNodes;
                    return TLAPIResult.API_E_FILE_EXISTS;
                }

                if (destinationChild != null)
                {
                    // check destinationChild if we can overwrite the content
                    FileOpUserCommand userCommand;
                    try
                    {
                        // OverwriteCheck runs on the destination node because the conflict depends
                        // on what already exists there.
                        userCommand = destinationChild.OverwriteCheck(ref fileOperationFlags, fileOperationId);
                    }
                    catch (NullReferenceException)
                    {
                        return TLAPIResult.API_E_FAILED_OPERATION;
                    }

                    if (userCommand == FileOpUserCommand.Abort)
                    {
                        // cancel operation
                        return TLAPIResult.API_E_FILEOPERATION_ABORTED;
                    }

                    // Skipping a folder skips its whole subtree, so all its nodes count as
                    // processed at once.
                    if (userCommand == FileOpUserCommand.Skip)
                    {
                        // skip element, even if it has children.
                        fileOperationState.ProcessedNodes = fileOperationState.ProcessedNodes +
                                                            tree.numNodes;
                        return TLAPIResult.API_E_FILEOPERATION_SKIPPED;
                    }

                    // The rename looks for the first free name by adding " (n)" before the
                    // extension, starting from n = 1.
                    if (userCommand == FileOpUserCommand.Rename)
                    {
                        // User chose to rename the file: Get name, repeat until name does not exist.

                        PathHelper pathHelper = new PathHelper(destUrl);
                        // ParentPath plus "/" is the folder where the numbered names are tried.
                        string strPath = pathHelper.ParentPath() + "/";
                        var fileName = pathHelper.LastSegment();
                        string strExt = string.Empty;
                        // The search for the dot starts at index 1, so a leading dot such as
                        // ".config" is part of the name and not an extension. For
                        // "report.final.pdf" the first dot is at 6, giving "report" and
                        // ".final.pdf", so the first try is "report (1).final.pdf".
                        int extPos = fileName.IndexOf(".", 1, StringComparison.Ordinal);
                        if (extPos > 0)
                        {
                            strExt = fileName.Substring(extPos);
                            fileName = fileName.Substring(0, extPos);
                        }
                        bool found = false;
                        int counter = 0;
                        while (!found)
                        {
                            counter++;
                            // Produces names such as "photo (1).jpg", then "photo (2).jpg", until
                            // a destination that does not exist is found.
                            localPath = fileName + " ({0})".Replace("{0}", counter.ToString()) + strExt;

                            string newUrl = strPath + localPath;
                            Logging.LogDebug("Trying to rename node to '" + newUrl + "'");

                            // create new path
                            try
                            {
                                destinationChild = localInstance.GetStorageAccessProvider(newUrl, requestAuthToken);
                            }
                            catch
                            {
                                fileOperationState.AddFailedNode(tree.node.Id, TLAPIResult.API_E_FILE_EXISTS);
                                fileOperationState.ProcessedNodes =
                                    fileOperationState.ProcessedNodes + tree.numNodes;
                                return TLAPIResult.API_E_FILE_EXISTS;
                            }

                            // A null destination during the rename ends this subtree with
                            // NOT_EXIST, while an existing one keeps the counter going.
                            if (destinationChild != null)
                            {
                                if (destinationChild.Exists != true)
                                {
                                    found = true;
                                }
                            }
                            else
                            {
                                fileOperationState.AddFailedNode(tree.node.Id, TLAPIResult.API_E_FILENODE_NOT_EXIST);
                                fileOperationState.ProcessedNodes =
                                    fileOperationState.ProcessedNodes + tree.numNodes;
                                return TLAPIResult.API_E_FILENODE_NOT_EXIST;
                            }
                        }
                    }

                    // Files are copied or moved here. Folders are created at the destination
                    // first, and their children are handled further below.
                    if (tree.node.IsFile)
                    {
                        TLAPIResult result = tree.node.MoveCopyFile(destinationChild, isMoveOperation, fileOperationState);

                        // Progress bytes grow by the source size whatever the result, and the
                        // per-file counter is reset for the next file.
                        fileOperationState.ReceivedBytes = fileOperationState.ReceivedBytes + tree.node.FileSize;
                        fileOperationState.CurrentReceivedBytes = 0;
                        // On success the source modification time is copied to the destination.
                        // Aborted transfers and access errors cancel the whole operation, and the
                        // other errors fail only this file and return so the parent can call
                        // ContinueCheck.
                        switch (result)
                        {
                            case TLAPIResult.API_OK:
                                fileOperationState.AddCompletedNode(tree.node.Id);
                                destinationChild.UpdatedAt = tree.node.UpdatedAt;
                                fileOperationState.ProcessedNodes++;
                                break;
                            // A transfer aborted inside SetFileContents cancels the whole
                            // operation and reports it as aborted to the callers above.
                            case TLAPIResult.API_E_FILETRANSFER_ABORTED:
                                fileOperationState.AddFailedNode(tree.node.Id, result);
                                fileOperationState.ProcessedNodes++;
                                fileOperationState.CancelOperation();
                                return TLAPIResult.API_E_FILEOPERATION_ABORTED;
                            // Failed operation and read-only errors are reported upward as access
                            // denied after the operation is cancelled.
                            case TLAPIResult.API_E_FAILED_OPERATION:
                            case TLAPIResult.API_E_FILE_READ_ONLY:
                                fileOperationState.AddFailedNode(tree.node.Id, result);
                                fileOperationState.ProcessedNodes++;
                                fileOperationState.CancelOperation();
                                return TLAPIResult.API_E_ACCESDENIED;
                            case TLAPIResult.API_E_BAD_REQUEST:
                            case TLAPIResult.API_E_FAILED_TEMP_FILE_MOVE:
                            case TLAPIResult.API_E_FILE_READ_FAILED:
                            case TLAPIResult.API_E_API_FILESIZE_MISSMATCH:
                            case TLAPIResult.API_E_NOT_ENOUGH_SPACE:
                            case TLAPIResult.API_E_FILEOPERATION_INVALID_DESTINATION:
                            case TLAPIResult.API_E_INTERNAL_ERROR:
                            // Errors not listed, and the listed ones, fail only this file. The
                            // parent then asks the client through ContinueCheck whether to go on.
                            default:
                                fileOperationState.AddFailedNode(tree.node.Id, result);
                                fileOperationState.ProcessedNodes++;
                                return result;
                        }
                    }
                    else
                    {
                        // An already existing folder counts as success, which merges the source
                        // into it. removeParent marks that the destination folder is in place.
                        var result = destinationChild.CreateDirectory();
                        switch (result.Result)
                        {
                            case TLAPIResult.API_OK:
                            case TLAPIResult.API_NODE_ALREADY_EXISTING:
                                removeParent = true;
                                destinationChild.UpdatedAt = tree.node.UpdatedAt;
                                break;
                            case TLAPIResult.API_E_FILENODE_NOT_EXIST:
                            case TLAPIResult.API_E_OPERATION_NOT_SUPPORTED:
                            case TLAPIResult.API_E_FAILED_OPERATION:
                            case TLAPIResult.API_E_UNAUTHORIZED:
                            case TLAPIResult.API_E_FILENODE_NOT_CREATED:
                            case TLAPIResult.API_E_INTERNAL_ERROR:
                            default:
                                fileOperationState.AddFailedNode(tree.node.Id, result.Result);
                                // If CreateDirectory failed but reports OperationResult true, only
                                // this folder counts as failed and its children are still tried.
                                // Otherwise the whole subtree is given up and counted as
                                // processed.
                                if (result.OperationResult)
                                {
                                    fileOperationState.ProcessedNodes++;
                                }
                                else
                                {
                                    fileOperationState.ProcessedNodes =
                                        fileOperationState.ProcessedNodes + tree.numNodes;
                                    return result.Result;
                                }
                                break;
                        }
                    }
                }
                else
                {
                    fileOperationState.AddFailedNode(tree.node.Id, TLAPIResult.API_E_FILENODE_NOT_EXIST);
                    fileOperationState.ProcessedNodes = fileOperationState.ProcessedNodes +
                                                        tree.numNodes;
                    return TLAPIResult.API_E_FILENODE_NOT_EXIST;
                }
            }
            // Process children
            if (tree.children != null)
            {
                // Children go under the renamed name when a rename happened, so they follow their
                // parent to the new location.
                string targetPath = destinationPath;
                if (tree.node != null)
                {
                    targetPath = targetPath + '/' + localPath;
                }
                foreach (var child in tree.children)
                {
                    TLAPIResult childResult = MoveCopyTreeNode(localInstance, child,
                                                               targetPath, ref fileOperationFlags,
                                                               fileOperationId, fileOperationState, stopWatch, isMoveOperation, requestAuthToken);
                    // A skipped child, or a failed child the client chose to continue past, sets
                    // nodeAlreadyExistsBefore. That keeps a moved source folder from being deleted
                    // while it still holds content. An abort from any child ends the whole
                    // recursion.
                    switch (childResult)
                    {
                        case TLAPIResult.API_OK:
                            break;
                        // Folders that are only partly moved also return SKIPPED, so their parents
                        // keep their sources too, all the way up.
                        case TLAPIResult.API_E_FILEOPERATION_SKIPPED:
                            nodeAlreadyExistsBefore = true;
                            break;
                        case TLAPIResult.API_E_FILEOPERATION_ABORTED:
                            return TLAPIResult.API_E_FILEOPERATION_ABORTED;
                        // The prompt is raised on the failing child's source node. Only Abort ends
                        // the loop, and a Continue answer moves on to the next child.
                        default:
                            Logging.LogDebug("MoveCopyTreeNode with target {0}: Result {1}", targetPath, childResult);
                            FileOpUserCommand cmd = child.node.ContinueCheck(ref fileOperationFlags, fileOperationId,
                                                                             childResult);
                            if (cmd == FileOpUserCommand.Abort)
                            {
                                return TLAPIResult.API_E_FILEOPERATION_ABORTED;
                            }
                            nodeAlreadyExistsBefore = true;
                            break;
                    }
                }
            }
            // Folders are counted as completed only after their children, and for a move the
            // source folder is deleted last, once its children are gone.
            if (tree.node != null && tree.node.IsDirectory)
            {
                if (isMoveOperation)
                {
                    // A source folder with remaining content counts as completed but is kept.
                    // SKIPPED tells the parent to keep its own source folder too.
                    if (nodeAlreadyExistsBefore)
                    {
                        fileOperationState.AddCompletedNode(tree.node.Id);
                        fileOperationState.ProcessedNodes++;
                        return TLAPIResult.API_E_FILEOPERATION_SKIPPED;
                    }
                    // Delete(false) removes the now empty source folder permanently.
                    var result = tree.node.Delete(false);
                    switch (result.Result)
                    {
                        case TLAPIResult.API_OK:
                            Logging.LogDebug("Deleted directory '" + tree.node.Id + "' after Move-operation on its children.");
                            break;
                        case TLAPIResult.API_E_BAD_REQUEST:
                        case TLAPIResult.API_E_FOLDERFILENODE_NOT_EXIST:
                        case TLAPIResult.API_E_FILE_EXISTS:
                        case TLAPIResult.API_E_INTERNAL_ERROR:
                        default:
                            // The failure is recorded as a failed node only if the destination
                            // folder was set up. In every case API_E_FILENODE_NOT_DELETED goes to
                            // the parent, which calls ContinueCheck.
                            if (removeParent)
                            {
                                fileOperationState.AddFailedNode(tree.node.Id, TLAPIResult.API_E_FILENODE_NOT_DELETED);
                                fileOperationState.ProcessedNodes++;
                            }
                            Logging.LogDebug("Unable to delete directory '" + tree.node.Id + "' after Move-operation on its children!");

                            return TLAPIResult.API_E_FILENODE_NOT_DELETED;
                    }
                }
                // Copies and fully moved folders end here as completed.
                fileOperationState.AddCompletedNode(tree.node.Id);
                fileOperationState.ProcessedNodes++;
            }
            return TLAPIResult.API_OK;
        }

        /// <summary>
        /// Checks the request, registers a file operation and returns its id while a background
        /// thread does the work. Clients poll the state under that id and send commands through it.
        /// The thread first builds one tree of all sources so totals are known, then runs
        /// MoveCopyTreeNode over it and finally records an overall result.
        /// </summary>
        internal static TLAPIResponseAsyncFileOp MoveCopyAsync(Collection<StorageNode> sourceNodes,
                                                               string destinationNodePath, bool isMoveOperation, VerifiedAuthenticationToken requestAuthToken, Instance localInstance)
        {
            if (sourceNodes == null || sourceNodes.Count() == 0)
            {
                return new TLAPIResponseAsyncFileOp(TLAPIResult.API_E_BAD_REQUEST);
            }
            // Any source that fails the checks rejects the whole request before an operation is
            // created.
            for (int i = 0; i < sourceNodes.Count(); i++)
            {
                PathHelper currentNode = new PathHelper(sourceNodes[i].Id);
                PathHelper destinationNode = new PathHelper(destinationNodePath + '/' + sourceNodes[i].Title);
                // Rejects copying or moving a folder into itself or one of its own descendants,
                // which would otherwise recurse without end.
                if (currentNode.isParentPath(destinationNode))
                {
                    return new TLAPIResponseAsyncFileOp(TLAPIResult.API_E_FILE_OPERATION_IS_CHILD_NODE);
                }
                // After removing the last segment, currentNode holds the source's parent folder.
                // Moving into that same folder is rejected, while copying there is allowed and
                // leads to a conflict prompt on the same name.
                currentNode.RemoveLastSegmentOfPath();
                if (isMoveOperation)
                {
                    if (currentNode.Path == destinationNodePath)
                    {
                        return new TLAPIResponseAsyncFileOp(TLAPIResult.API_E_FILE_OPERATION_MOVE_SAME_NODE);
                    }
                }
            }

            // The id is created and the initial state is stored before the thread starts, so a
            // client can poll right after this method returns.
            string fileOperationId = localInstance.CreateNewFileOperation();

            SALMoveCopyState fileOperationState = new SALMoveCopyState();
            fileOperationState.CurrentItem = string.Empty;
            localInstance.UpdateFileOperationState(fileOperationId, fileOperationState);

            // All work and all final state updates happen on this thread. Exceptions are caught
            // inside it and turned into a FAILED result instead of escaping.
            Thread operationThread = new Thread(() =>
                {
                    try
                    {
                        localInstance.UpdateFileOperationState(fileOperationId, fileOperationState);

                        // Create tree of currently visible Nodes, so we know what to do when Moving
                        StorageNodeTree baseTree = new StorageNodeTree();
                        foreach (StorageNode node in sourceNodes)
                        {
                            // Building the tree walks each source recursively. The callback
                            // reports the current item during the walk and returns true on an
                            // Abort command so the walk can stop early.
                            StorageNodeTree nodeTree = new StorageNodeTree(new StorageAccessProvider(localInstance), node, (stopWatch, currentNode) =>
                                {
                                    if (currentNode != null)
                                    {
                                        fileOperationState.CurrentItem = currentNode.Title;
                                    }
                                    localInstance.UpdateFileOperationState(fileOperationId, fileOperationState);

                                    // Check whether we retrieved an Abort command
                                    if (fileOperationState.Command == FileOpUserCommand.Abort)
                                    {
                                        fileOperationState.Command = FileOpUserCommand.Default;
                                        // abort operation
                                        fileOperationState.CancelOperation();
                                        return true;
                                    }
                                    return false;
                                });
                            // Sources whose tree has no node are left out, so they are not counted
                            // in TotalNodes or copied.
                            if (nodeTree != null)
                            {
                                if (nodeTree.node != null)
                                {
                                    baseTree.AppendTree(nodeTree);
                                }
                            }
                            // Abort is also checked between sources, and the loop stops after the
                            // current one. The copy phase still runs, but MoveCopyTreeNode returns
                            // at once because CancelOperation set the state to Deleting.
                            localInstance.UpdateFileOperationState(fileOperationId, fileOperationState);

                            // Check whether we retrieved an Abort command
                            if (fileOperationState.Command == FileOpUserCommand.Abort)
                            {
                                fileOperationState.Command = FileOpUserCommand.Default;
                                // abort operation
                                fileOperationState.CancelOperation();
                                break;
                            }
                        }

                        // Totals are set from the finished tree before the state becomes Running,
                        // so progress percentages have a fixed denominator.
                        fileOperationState.OverallFileSize = baseTree.treeFileSize;
                        fileOperationState.State = FileOpState.Running;
                        fileOperationState.TotalNodes = baseTree.numNodes;

                        localInstance.UpdateFileOperationState(fileOperationId, fileOperationState);

                        var fileOperationFlags = FileOpFlag.None;

                        if(isMoveOperation)
                        {
                            Logging.LogDebug("Moving {0} files.", fileOperationState.TotalNodes);
                        }
                        else
                        {
                            Logging.LogDebug("Copying {0} files.", fileOperationState.TotalNodes);

                        }
                        // This stopwatch controls the about one-second state pushes inside
                        // MoveCopyTreeNode.
                        Stopwatch stopWatch = new Stopwatch();
                        stopWatch.Start();
                        StorageNode.MoveCopyTreeNode(localInstance,
                                                         baseTree,
                                                         destinationNodePath,
                                                         ref fileOperationFlags,
                                                         fileOperationId,
                                                         fileOperationState,
                                                         stopWatch,
                                                         isMoveOperation,
                                                         requestAuthToken);
                        if (isMoveOperation)
                        {
                            Logging.LogDebug("Moved " + fileOperationState.CompletedNodes.Count.ToString() + " of " +
                                             fileOperationState.TotalNodes + " elements.");
                        }
                        else
                        {
                            Logging.LogDebug("Copied " + fileOperationState.CompletedNodes.Count.ToString() + " of " +
                                             fileOperationState.TotalNodes + " elements.");

                        }
                        // The overall result comes from the node lists, not from
                        // MoveCopyTreeNode's return value. No failures gives OK, failures with no
                        // completions give FAILED, and a mix gives PARTIALLY_FAILED.
                        if (fileOperationState.FailedNodes.IsEmpty)
                        {
                            fileOperationState.Result = TLAPIResult.API_OK;
                        }
                        else if(fileOperationState.CompletedNodes.IsEmpty)
                        {
                            fileOperationState.Result = TLAPIResult.API_E_FILEOPERATION_FAILED;

                        }
                        else
                        {
                            fileOperationState.Result = TLAPIResult.API_E_FILEOPERATION_PARTIALLY_FAILED;

                        }

                        fileOperationState.SetDone();
                        localInstance.UpdateFileOperationState(fileOperationId, fileOperationState);
                        stopWatch.Stop();
                    }
                    catch(Exception ex)
                    {
                        Logging.LogError(ex.StackTrace);
                        fileOperationState.Result = TLAPIResult.API_E_FILEOPERATION_FAILED;
                        fileOperationState.SetDone();
                        localInstance.UpdateFileOperationState(fileOperationId, fileOperationState);
                    }
                });
            // Distinct thread names separate move and copy workers in debuggers. Background
            // threads do not keep the process alive at shutdown.
            if (isMoveOperation)
            {
                operationThread.Name = "MoveAsync Thread";

            }
            else
            {
                operationThread.Name = "CopyAsync Thread";

            }
            operationThread.IsBackground = true;
            operationThread.Start();

            // API_OK here only means the operation was started. Its real outcome appears later in
            // the polled state.
            return new TLAPIResponseAsyncFileOp(TLAPIResult.API_OK, fileOperationId);
        }

        #endregion


        #endregion

        /// <summary>
        /// Removes the leading instance GUID from Id. For an Id that starts with a 32-character
        /// GUID followed by "/docs/a.txt", the result is "/docs/a.txt". Id must be at least 32
        /// characters long.
        /// </summary>
        protected string RelativeRequestPath
        {
            get
            {
                return Id.Substring(instanceIdLength);
            }
        }

        /// <summary>
        /// Lazily created, per node, with this request's token, and reused for later calls on the
        /// same node.
        /// </summary>
        protected DataAccess DAL
        {
            get
            {
                if (_dal == null)
                    _dal = storageAccessProvider.GetDataAccess(RequestAuthToken);
                return _dal;
            }
        }

        #region IStorageNode Members

        /// <summary>
        /// Scales Image and returns it as a Stream. Stream must be disposed by caller of this method.
        /// </summary>
        public abstract Stream ScaledImage(int width,  int height, bool keepAspectRatio, bool useDiskCache);

        /// <summary>
        /// Copy bytes from fileContents to actual file.
        /// </summary>
        public abstract TLAPIResponse SetFileContents(Stream fileContents, DateTime mtime, SALMoveCopyState fileOperationState);

        /// <summary>
        /// Creates directory of this node
        /// </summary>
        public abstract TLAPIResponseBool CreateDirectory();

        /// <summary>
        /// Gets or sets the time this node was last updated.
        /// </summary>
        public virtual DateTime UpdatedAt
        {
            get { return folderFileNode.UpdatedAt; }
            set { folderFileNode.UpdatedAt = value; }
        }

        /// <summary>
        /// Lets a client view a given file.
        /// </summary>
        public abstract Stream ReadFile();

        /// <summary>
        /// If the user has full permissions
        /// </summary>
        protected bool UserHasFullPermissions()
        {
            // Any one of the three conditions is enough: being the instance owner, local access,
            // or holding All permissions on the node.
            return RequestAuthToken.UserID == storageAccessProvider.LocalInstanceOwnerId ||
                RequestAuthToken.IsLocalAccess  ||
                this.Permissions == StorageAccessPermissions.All;
        }

        /// <summary>
        /// True if an instance share exists or the requesting user owns the instance.
        /// </summary>
        protected bool IsOwnerOrHasInstanceShare
        {
            // This may query the data layer before the cheaper owner comparison, because the share
            // check is evaluated first.
            get 
            {
                return DAL.InstanceShareExists() || RequestAuthToken.UserID == storageAccessProvider.LocalInstanceOwnerId;
            }
        }
        /// <summary>
        /// Gets all children of this node.
        /// </summary>
        public abstract TLAPIResponseFolderFileNode GetChildren();

        /// <summary>
        /// Deletes this node. This would also delete children nodes!
        /// </summary>
        /// <param name="moveToRecycleBin">If true, this file will not be removed 
        /// permanently but might be retrieved by the user!</param>
        public abstract TLAPIResponse Delete(bool moveToRecycleBin);

        public abstract bool Exists { get; }


        /// <summary>
        /// Renames folder or file
        /// </summary>
        public abstract TLAPIResponseBool Rename(string newName);
        #endregion
    }
}
