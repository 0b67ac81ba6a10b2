/*
 * Presents the local device as one directory node to the requesting user. The constructor sets
 * fixed directory metadata and derives permissions from local ownership, local access and the
 * user's shares. It takes the title from the instance details returned by RootServerCommunicator,
 * or from the machine name if none come back. GetChildren first checks the license, then collects
 * favorites, the user's shares and, for privileged callers, the root folders, camera roll and
 * shares node. While listing, it deletes shares whose target no longer exists. Writing, deleting,
 * renaming and creating directories return error responses, and reading or scaling returns null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.ThumbnailRequest;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.Helper;
using SharedClasses.RestTransportObjects.APIv1.File;
using SharedClasses.RestTransportObjects.APIv1.Instance;
using SharedClasses.RestTransportObjects.APIv1.User.Groups;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using SharedClasses.ServerCommunication;

namespace BaseServer.Core.SAL
{
    /// <summary>
    /// Is the "node" at the bottom of the root node. In other words: The last node before the storages of the device (to which your user has access to).
    /// </summary>
    internal class LocalRootNode : StorageNode
    {
        internal LocalRootNode(string nodePath, Instance localInstance, VerifiedAuthenticationToken requestAuthToken, StorageAccessProvider storageAccessProvider)
            : base(nodePath, requestAuthToken, storageAccessProvider)
        {
            DocTypeName = string.Empty;
            // FileSize carries the expected child count from RootNodeChildCount, not a byte size;
            // it is computed here, so it relies on DAL and RequestAuthToken already being set by
            // the base constructor.
            FileSize = RootNodeChildCount;
            ImagePreview = false;
            IsDirectory = true;
            Type = FolderFileNode.FolderFileNodeType.Local_Root_Node;
            Permissions = StorageAccessPermissions.NoPermission;
            // The local instance owner, or any request with local access, gets read, write and
            // share; everyone else starts with no permission and can only gain rights through
            // shares below.
            if (storageAccessProvider.LocalInstanceOwnerId == requestAuthToken.UserID || requestAuthToken.IsLocalAccess)
            {
                Permissions = StorageAccessPermissions.Read | StorageAccessPermissions.Write | StorageAccessPermissions.Share;
            }

            foreach (Share userShare in DAL.Shares)
            {
                // This compares the numeric enum values and replaces the whole value rather than
                // OR-ing flags, so the share with the largest value wins outright.
                if (userShare.Permissions > Permissions)
                {
                    // current permissions lower than shared -> extend permissions!
                    Permissions = userShare.Permissions;
                }
            }

            // Title precedence is the custom instance name, then the original name, then the
            // machine name when the lookup yields null or no Instance.
            GetInstanceResponse ginstance = RootServerCommunicator.RequestInstanceDetails(storageAccessProvider.LocalInstanceId, RequestAuthToken.UserID);
            if (ginstance != null && ginstance.Instance != null)
            {
                if (!string.IsNullOrEmpty(ginstance.Instance.CustomInstanceName))
                {
                    Title = ginstance.Instance.CustomInstanceName;
                }
                else
                {
                    Title = ginstance.Instance.OriginalInstanceName;
                }
            }
            else
            {
                Title = OSHelper.GetMachineName();
            }

            HasSubFolders = true;
        }

        public override System.IO.Stream ReadFile()
        {
            return null;
        }

        public override System.IO.Stream ScaledImage(int width, int height, bool keepAspectRatio, bool useDiskCache)
        {
            return null;
        }

        public override bool Exists { get { return true; } }

        public override TLAPIResponse SetFileContents(Stream fileContents, DateTime mtime, Operations.SALMoveCopyState fileOperationState)
        {
            return new TLAPIResponse(TLAPIResult.Bad_Request, "Cannot replace device node.");
        }

        public override TLAPIResponseFolderFileNode GetChildren()
        {
            List<FolderFileNode> children = new List<FolderFileNode>();
            // A failed license check is returned unchanged, so no children are listed at all.
            TLAPIResponseFolderFileNode licenseResponse = CheckLicense();
            if (!licenseResponse.Result.Equals(TLAPIResult.OK))
            {
                return licenseResponse;
            }

            AddFavorites(children);
            Collection<Share> shares = DAL.Shares;
            int sharesCounter = shares.Count;
            foreach (Share userShare in shares)
            {
                // Share children are addressed as this node's Id plus the share ID in "N" format
                // (32 hex digits, no hyphens).
                string nodePath = Id + "/" + userShare.ID.ToString("N");
                try
                {
                    StorageNode sharedFolderNode = storageAccessProvider.GetStorageAccess(nodePath, RequestAuthToken);
                    // A share that resolves back to a device node is skipped, so the device never
                    // lists itself as its own child.
                    if (sharedFolderNode != null && sharedFolderNode.Type != FolderFileNode.FolderFileNodeType.Local_Root_Node)
                    {
                        if (sharedFolderNode.Exists)
                        {
                            children.Add(sharedFolderNode);
                        }
                        else
                        {
                            // Listing has a side effect: a share whose target no longer exists is
                            // removed from the data layer for that share's user.
                            DAL.RemoveShare(userShare.ID, userShare.UserID);
                            sharesCounter--;
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure on one share is logged and the loop moves on, so one broken share
                    // does not hide the others.
                    Logging.LogError("Failed to add node <{0}> to local root nodes children: {1}.", nodePath, e);
                }
            }

            // The full device content appears for owners or holders of an instance share, and for
            // local-access requests by a user with no shares at all.
            if (IsOwnerOrHasInstanceShare || (RequestAuthToken.IsLocalAccess && DAL.GetSharesForUser().Count == 0))
            {
                Dictionary<string, RootFolder> rootFolders = InstanceRootFolders.GetInstanceRootFolders(RequestAuthToken.UserLanguage);
                foreach (string rootFolder in rootFolders.Keys)
                {
                    // Each root folder key becomes a file system child at path Id + "/" + key.
                    FileSystemNode fileSystemNode = new FileSystemNode(Id + "/" + rootFolder, RequestAuthToken, storageAccessProvider);
                    children.Add(fileSystemNode);
                }

                // add cameraroll
                if (ServerSingleton.Instance.Components.Cameraroll != null)
                {
                    // The camera roll child is only added when that component is present, at path
                    // Id + "/cameraroll".
                    string cameraRollNodePath = string.Join("/", Id, "cameraroll");
                    StorageNode cameraRollNode = ServerSingleton.Instance.Components.Cameraroll.GetCameraRollNode(cameraRollNodePath, RequestAuthToken, storageAccessProvider.LocalInstanceOwnerId, storageAccessProvider);
                    children.Add(cameraRollNode);
                }

                if (SharesNode.AllowAccessToShares(RequestAuthToken, storageAccessProvider))
                {
                    AddShares(children);
                }
            }

            // Any child at all, even just favorites, counts as a successful listing.
            if (children.Any())
            {
                return new TLAPIResponseFolderFileNode(TLAPIResult.OK, children);
            }

            // An empty listing clears the user's cached instance info and is reported as
            // NoSharesOnDevice instead of an empty OK list.
            storageAccessProvider.ClearInstancesInfoCacheForUser(RequestAuthToken.UserID);
            return new TLAPIResponseFolderFileNode(TLAPIResult.NoSharesOnDevice, "No Share on this Device any more!");
        }

        /// <summary>
        /// Counts every share record plus, for the owner or a share-less local user, the root
        /// folders and the camera roll. For example, 2 shares, 3 root folders and a camera roll
        /// give 5 + 1 = 6. Favorites and the shares node are not counted, and stale shares still
        /// are.
        /// </summary>
        private long RootNodeChildCount
        {
            get
            {
                int result = DAL.Shares.Count;
                if (storageAccessProvider.LocalInstanceOwnerId == RequestAuthToken.UserID ||
                    (RequestAuthToken.IsLocalAccess && DAL.GetSharesForUser().Count == 0))
                {
                    result += InstanceRootFolders.GetInstanceRootFolders(RequestAuthToken.UserLanguage).Count();
                    if (ServerSingleton.Instance.Components.Cameraroll != null)
                    { // add cameraroll node
                        result += 1;
                    }
                }

                return result;
            }
        }

        protected void AddShares(ICollection<FolderFileNode> children)
        {
            // The shares node sits at Id + "/shares".
            string nodePath = string.Join("/", Id, "shares");
            SharesNode sharesNode = new SharesNode(nodePath, RequestAuthToken, storageAccessProvider);
            children.Add(sharesNode);
        }

        protected void AddFavorites(ICollection<FolderFileNode> children)
        {
            try
            {
                // Favorites are added only when the component exists and reports at least one
                // entry. Any exception, including one from a null result list, is logged, and
                // listing continues without favorites.
                if (ServerSingleton.Instance.Components.Favorites != null)
                {
                    TLAPIResponseFolderFileNode favoritesResponse = ServerSingleton.Instance.Components.Favorites.GetFavorites(RequestAuthToken, storageAccessProvider);
                    if (favoritesResponse.ResultList.Any())
                    {
                        string nodePath = string.Join("/", Id, "favorites");
                        StorageNode favoritesFolderNode = ServerSingleton.Instance.Components.Favorites.GetFavoritesNode(nodePath, RequestAuthToken, storageAccessProvider);
                        children.Add(favoritesFolderNode);
                    }
                }
            }
            catch (Exception e)
            {
                Logging.LogError("Failed to add favorites to the local root node: " + e);
            }
        }

        public override TLAPIResponse Delete(bool moveToRecycleBin)
        {
            return new TLAPIResponse(TLAPIResult.Bad_Request, "Cannot delete device.");
        }

        public override TLAPIResponseBool CreateDirectory()
        {
            return new TLAPIResponseBool(TLAPIResult.SAL_Failure, false, "Cannot create directory on local root node!");
        }

        public override TLAPIResponseCreateShares CreateShare(string[] shareReceiverEmails, StorageAccessPermissions access)
        {
            // Delegates to the base overload with this device's display name as title and the
            // local instance ID in "N" format as the shared item's id.
            return CreateShare(shareReceiverEmails, access, FolderFileNode.FolderFileNodeType.Local_Root_Node, storageAccessProvider.GetInstanceDisplayName(RequestAuthToken, storageAccessProvider.LocalInstanceId), storageAccessProvider.LocalInstanceId.ToString("N"), DAL);
        }

        public override TLAPIResponseBool Rename(string newName)
        {
            return new TLAPIResponseBool(TLAPIResult.Bad_Request, false);
        }
    }
}
