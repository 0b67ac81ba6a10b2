/*
 * Stands in for a node on another instance and forwards every operation to the TL client for the
 * instance ID parsed from the node's path. The constructor picks a remote access token for the
 * kind of caller: a guest, a normal user, or a remote third-party token. With that token it
 * fetches the remote node's metadata and copies it onto this node. When no metadata comes back, a
 * bare device placeholder is built for top-level paths; deeper paths throw. Every later call
 * reuses the stored token. The TL client is looked up again on each use.
 */
using BaseServer.Core.TL;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.ThumbnailRequest;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using SharedClasses;
using SharedClasses.Authentication;
using SharedClasses.Defines;
using SharedClasses.Helper;
using SharedClasses.Properties;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.Core.SAL
{
    internal class RemoteInstanceNode : StorageNode
    {
        /// <summary>
        /// Resolved once in the constructor and used by every later remote call; a missing token
        /// aborts construction with UnauthorizedAccessException.
        /// </summary>
        private readonly RemoteInstanceAccessToken RemoteInstanceAccessToken;
        /// <summary>
        /// Metadata fetched from the remote side; it stays null when the client or the lookup
        /// yields nothing.
        /// </summary>
        private FolderFileNode remoteFolderFileNode;

        internal RemoteInstanceNode(string nodePath, VerifiedAuthenticationToken requestAuthToken, StorageAccessProvider storageAccessProvider)
            : base(nodePath, requestAuthToken, storageAccessProvider)
        {
            // An empty Guid means the path does not start with an instance ID, so no remote client
            // could be addressed.
            if (RemoteInstanceId == Guid.Empty)
            {
                Logging.LogError("Could not create RemoteInstanceNode: Remote instance id is invalid.");
                throw new NotSupportedException("Could not instantiate RemoteInstanceNode because remote instance id is invalid.");
            }

            // Guests get a token for the instance named in their own token, not for the instance
            // parsed from this node's path.
            if (requestAuthToken.IsGuest)
            {
                // access a "normal" instance shared with a email adress not tied to a user account 
                RemoteInstanceAccessToken = storageAccessProvider.GetRemoteInstanceAccessTokenForUser(requestAuthToken, requestAuthToken.InstanceID);
                if (RemoteInstanceAccessToken == null)
                {
                    Logging.LogInfo("Failed to verify token for node " + nodePath);
                    throw new UnauthorizedAccessException();
                }
                // The requester's language is copied onto the remote token so remote calls carry
                // it.
                RemoteInstanceAccessToken.UserLanguage = requestAuthToken.UserLanguage;

                // The remote path uses the second underscore-separated segment of the guest
                // token's string form, so that string must contain at least one underscore.
                string[] idParts = requestAuthToken.StringRepresentation.Split('_');
                // The guest lookup path is the token's instance ID in "N" format plus that
                // segment, not this node's Id.
                var remoteNode = TL.GetNode(RemoteInstanceAccessToken, requestAuthToken.InstanceID.ToString("N") + "/" + idParts[1]);
                if (remoteNode != null)
                    remoteFolderFileNode = remoteNode.ResultList.FirstOrDefault();
            }
            else
            {

                if (!requestAuthToken.IsRemoteAccessToken)
                {
                    RemoteInstanceAccessToken = storageAccessProvider.GetRemoteInstanceAccessTokenForUser(requestAuthToken, RemoteInstanceId);
                }
                else
                {
                    // A token that is itself a remote access token is turned into a third-party
                    // token using its own instance ID and signature.
                    RemoteInstanceAccessToken = Instance.GetRemoteThirdPartyAccessTokenForUser(requestAuthToken, RemoteInstanceId, requestAuthToken.InstanceID,
                        requestAuthToken.ThirdPartySignature);
                }

                if (RemoteInstanceAccessToken == null)
                {
                    Logging.LogInfo("Failed to verify token for node " + nodePath);
                    throw new UnauthorizedAccessException();
                }
                RemoteInstanceAccessToken.UserLanguage = requestAuthToken.UserLanguage;

                // With no client, the metadata stays null and the fallback below decides whether
                // construction can continue.
                if (TL != null)
                {
                    var remoteNode = TL.GetNode(RemoteInstanceAccessToken, Id);

                    if (remoteNode != null && remoteNode.ResultList != null)
                    {
                        remoteFolderFileNode = remoteNode.ResultList.FirstOrDefault();
                    }
                }
                else
                {
                    Logging.LogError("RemoteInstanceNode constructor: Unable to get TLAPI Client to remote instance {0}.", RemoteInstanceId);
                }
            }


            if (remoteFolderFileNode == null)
            {
                // The placeholder is only allowed for a non-empty path without '/', meaning the
                // path is just an instance ID. For example, an ID alone gives an unreachable
                // device listed with List permission and a MinValue date, while an ID followed by
                // "/docs" throws.
                if (!nodePath.Contains("/") && !string.IsNullOrEmpty(nodePath))
                {
                    // Creating RemoteInstanceNode without additional data - happens when the node is not reachable!
                    DocTypeName = TranslationGetter.Get("Device");
                    FileSize = 0;
                    Type = FolderFileNode.FolderFileNodeType.Local_Root_Node;
                    ImagePreview = false;
                    IsDirectory = true;
                    Permissions = StorageAccessPermissions.List;
                    Title = storageAccessProvider.GetInstanceDisplayName(RequestAuthToken, FolderFileNode.InstanceIDFromNodePath(nodePath));
                    UpdatedAt = DateTime.MinValue;
                } else {
                    Logging.LogError("Could not fetch RemoteInstanceNode details!");
                    throw new NotSupportedException("Could not instantiate RemoteInstanceNode because RemoteInstanceNode details could not be fetched!");
                }
            }
            else
            {
                // All displayed metadata, including permissions, comes directly from the remote
                // node.
                DocTypeName = remoteFolderFileNode.DocTypeName;
                FileSize = remoteFolderFileNode.FileSize;
                Type = remoteFolderFileNode.Type;
                ImagePreview = remoteFolderFileNode.ImagePreview;
                IsDirectory = remoteFolderFileNode.IsDirectory;
                Permissions = remoteFolderFileNode.Permissions;
                Title = remoteFolderFileNode.Title;
                UpdatedAt = remoteFolderFileNode.UpdatedAt;
            }
        }

        /// <summary>
        /// May result in a non-working client (<c>null</c>) when the given instance id is invalid
        /// </summary>
        private ITLAPI_StorageNode TL
        {
            get
            {
                // This is resolved anew on every access; nothing is cached in this node.
                var client = storageAccessProvider.GetTLClientToInstance(RemoteInstanceId);
                return client;
            }
        }

        public override TLAPIResponse SetFileContents(Stream fileContents, DateTime mtime, Operations.SALMoveCopyState fileOperationState)
        {
            // Uploads are only accepted onto file nodes.
            if (IsDirectory)
            {
                Logging.LogError(string.Format("RemoteInstanceNode.SetFileContents: This node <{0}> is a directory.", Id));
                return new TLAPIResponse(TLAPIResult.Invalid_Type, "RemoteInstanceNode.SetFileContents: Target of upload is a directory: " + Id);
            }

            var p = new PathHelper(this.Id);

            // The remote upload targets the parent folder and uses this node's Title, taken from
            // remote metadata, as the file name.
            return this.TL.UploadFile(RemoteInstanceAccessToken, p.ParentPath(), this.Title, fileContents, mtime, fileOperationState);

        }

        /// <summary>
        /// Returns the <see cref="Guid"/> of the instance referenced by this resource or <see cref="Guid.Empty"/> if the resource does not belong to a remote node.
        /// </summary>
        private Guid RemoteInstanceId
        {
            get
            {
                // This is parsed from Id on each access rather than stored.
                return FolderFileNode.InstanceIDFromNodePath(Id);
            }
        }

        public override TLAPIResponseFolderFileNode GetChildren()
        {
            // The remote response is passed through unchanged.
            TLAPIResponseFolderFileNode childrenResult = TL.GetFolderChildren(RemoteInstanceAccessToken, Id);

            return childrenResult;
        }

        public override System.IO.Stream ScaledImage(int width, int height, bool keepAspectRatio, bool useDiskCache)
        {
            // Always throws; the message directs callers to TL.ScaledImageStreamWriter.
            throw new NotSupportedException("TL.ScaledImageStreamWriter verwenden!");
        }

        public override TLAPIResponseBool CreateDirectory()
        {
            TLAPIResponseBool createResult = TL.CreateFolder(RemoteInstanceAccessToken, Id);
            if (createResult != null)
            {
                return createResult;
            }

            // A null result from the client is reported as SAL_File_Not_Found with false.
            return new TLAPIResponseBool(TLAPIResult.SAL_File_Not_Found, false);
        }

        public override TLAPIResponse Delete(bool moveToRecycleBin)
        {
            return TL.DeleteFilesFolders(RemoteInstanceAccessToken, new[] { Id }, moveToRecycleBin);
        }

        public override bool Exists
        {
            get
            {
                // Each read of Exists costs one remote round-trip.
                TLAPIResponseBool exists = TL.FolderFileExists(RemoteInstanceAccessToken, Id);
                return exists.OperationResult;
            }
        }

        public override Stream ReadFile()
        {
            // The download is only started when the request returns OK; otherwise ReadFile returns
            // null.
            var dl = TL.DownloadTo(RemoteInstanceAccessToken, new[] { Id });
            if (dl != null && dl.Result == TLAPIResult.OK)
            {
                var inOutStream = new ConsumerProducerStream();
                // The transfer runs on a thread-pool worker that writes into the producer side, so
                // the caller can read the consumer side before the download finishes. Errors in
                // the worker are only logged.
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        dl.DownloadTo(inOutStream.ProducerStream);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogError($"Error downloading {Id}: {ex}");
                    }
                });

                return inOutStream.ConsumerStream;
            }

            return null;
        }

        public override TLAPIResponseCreateShares CreateShare(string[] shareReceiverEmails, StorageAccessPermissions access)
        {
            return TL.CreateShare(RemoteInstanceAccessToken, Id, shareReceiverEmails, access);
        }

        public override TLAPIResponseBool Rename(string newName)
        {
            return TL.RenameNode(RemoteInstanceAccessToken, Id, newName);
        }
    }
}
