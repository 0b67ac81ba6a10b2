/*
 * Forms the top of the node tree with an empty path and lists every instance the user can reach as
 * device children. InstancesInfo takes the root nodes from the storage access provider and records
 * ownership, online state, name, owner label, OS and version for each. It places online instances
 * before offline ones, and GetChildren turns each record into a device node. Deleting, writing,
 * sharing, renaming and creating directories return error responses; reading and scaling return
 * null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Instances;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.ThumbnailRequest;
using SharedClasses;
using SharedClasses.Authentication;
using SharedClasses.Defines;
using SharedClasses.Properties;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.Core.SAL
{
    internal class RootNode : StorageNode
    {
        public RootNode(VerifiedAuthenticationToken authToken, StorageAccessProvider storageAccessProvider)
            : base(string.Empty, authToken, storageAccessProvider)
        {
            DocTypeName = string.Empty;
            // -1 marks the size as not applicable.
            FileSize = -1;
            ImagePreview = false;
            Type = FolderFileNode.FolderFileNodeType.Root_node;
            IsDirectory = true;
            // These fixed permissions apply to every user viewing the root.
            Permissions = StorageAccessPermissions.Read | StorageAccessPermissions.Write | StorageAccessPermissions.Share;
            Title = "Devices";
            HasSubFolders = true;
        }

        public override bool Exists { get { return true; } }

        public override TLAPIResponse Delete(bool moveToRecycleBin)
        {
            return new TLAPIResponse(TLAPIResult.Bad_Request, "Cannot delete root node.");
        }

        public override TLAPIResponse SetFileContents(Stream fileContents, DateTime mtime, Operations.SALMoveCopyState fileOperationState)
        {
            return new TLAPIResponse(TLAPIResult.Bad_Request, "Cannot replace root node.");
        }

        public override TLAPIResponseBool CreateDirectory()
        {
            return new TLAPIResponseBool(TLAPIResult.SAL_Failure, false, "Cannot create directory on root node");
        }


        /// <summary>
        /// Returns null when root nodes cannot be fetched or a NullReferenceException occurs while
        /// building. GetChildren reports null as SAL_File_Not_Found.
        /// </summary>
        private List<InstanceInfo> InstancesInfo()
        {
            try
            {
                List<InstanceInfo> localStatusInstances = new List<InstanceInfo>();
                List<InstanceInfo> remoteStatusInstances = new List<InstanceInfo>();
                TLAPIResponseRootNodes rootNodesResult = this.storageAccessProvider.GetRootNodes(RequestAuthToken);
                if (!rootNodesResult.Result.Equals(TLAPIResult.OK))
                {
                    return null;
                }

                foreach (var remoteInstance in rootNodesResult.RootNodeList.Values)
                {
                    InstanceInfo newInstance = new InstanceInfo();
                    newInstance.InstanceID = remoteInstance.InstanceID;
                    if (remoteInstance.Owner != null)
                    {
                        // IsMyInstance is only set here when an owner is present.
                        newInstance.IsMyInstance = remoteInstance.Owner.UserID == RequestAuthToken.UserID;
                    }

                    // The local instance is always marked online, without a connection check.
                    if (newInstance.InstanceID == storageAccessProvider.LocalInstanceId)
                    {
                        newInstance.IsOnline = true;
                        // A non-owner of the local instance is a temporary owner only if they have
                        // no shares. In that case IsMyInstance follows local access. With one or
                        // more shares, both flags are false.
                        if (!newInstance.IsMyInstance)
                        {
                            // user is not owner of local instance -> but maybe the temporary owner
                            if (storageAccessProvider.GetDataAccess(RequestAuthToken).GetSharesForUser().Count > 0)
                            {
                                // temporary owner can be only active if there are no shares for the user
                                newInstance.IsMyInstance = false;
                                newInstance.TemporaryOwner = false;
                            }
                            else
                            {
                                newInstance.IsMyInstance = RequestAuthToken.IsLocalAccess;
                                newInstance.TemporaryOwner = true;
                            }
                        }
                    }
                    else
                    {
                        // For other instances, online state comes from the provider's connection
                        // state, and only these records copy IsWakeable.
                        newInstance.IsOnline = this.storageAccessProvider.GetRemoteInstanceConnectionState(newInstance.InstanceID);
                        newInstance.IsWakeable = remoteInstance.IsWakeable;
                    }

                    // Display name prefers the custom name over the original name.
                    if (!string.IsNullOrEmpty(remoteInstance.CustomInstanceName))
                    {
                        newInstance.Name = remoteInstance.CustomInstanceName;
                    }
                    else
                    {
                        newInstance.Name = remoteInstance.OriginalInstanceName;
                    }

                    if (remoteInstance.Owner != null)
                    {
                        // The owner label prefers the user name, then the email, then an empty
                        // string; it stays unset when there is no owner.
                        if (!string.IsNullOrEmpty(remoteInstance.Owner.UserName))
                        {
                            newInstance.OwnerName = remoteInstance.Owner.UserName;
                        }
                        else if (!string.IsNullOrEmpty(remoteInstance.Owner.Email))
                        {
                            newInstance.OwnerName = remoteInstance.Owner.Email;
                        }
                        else
                        {
                            newInstance.OwnerName = string.Empty;
                        }
                    }

                    newInstance.OS = remoteInstance.InstanceHostOS;
                    newInstance.BaseServerVersion = remoteInstance.BaseServerVersion;

                    // Online and offline records are collected separately so they can be
                    // concatenated later.
                    if (newInstance.IsOnline)
                    {
                        localStatusInstances.Add(newInstance);
                    }
                    else
                    {
                        remoteStatusInstances.Add(newInstance);
                    }
                }

                // Online devices come first, each group in enumeration order. For example, A
                // offline, B online and C online give B, C, A.
                localStatusInstances.AddRange(remoteStatusInstances);
                return localStatusInstances;
            }
            catch (NullReferenceException)
            {
                return null;
            }

        }

        public override TLAPIResponseFolderFileNode GetChildren()
        {
            List<InstanceInfo> instancesInfo = InstancesInfo();

            if (instancesInfo != null)
            {
                List<FolderFileNode> children = new List<FolderFileNode>();
                foreach (var instance in instancesInfo)
                {
                    // The child id is the instance GUID in "N" format. Per-instance values come
                    // from the record, while type, permissions, size and date are the same for
                    // every device.
                    FolderFileNode node = new FolderFileNode(instance.InstanceID.ToString("N"))
                    {
                        UpdatedAt = DateTime.MinValue,
                        DocTypeName = TranslationGetter.Get("Device"),
                        FileSize = -1,
                        ImagePreview = false,
                        IsDirectory = true,
                        Title = instance.Name,
                        Type = FolderFileNode.FolderFileNodeType.Local_Root_Node,
                        Permissions = StorageAccessPermissions.Read | StorageAccessPermissions.Write | StorageAccessPermissions.Share,
                        IsOnline = instance.IsOnline,
                        IsMyInstance = instance.IsMyInstance,
                        OwnerName = instance.OwnerName,
                        OS = instance.OS,
                        TemporaryOwner = instance.TemporaryOwner,
                        BaseServerVersion = instance.BaseServerVersion,
                        HasSubFolders = true
                    };
                    children.Add(node);
                }

                return new TLAPIResponseFolderFileNode(TLAPIResult.OK, children);
            }
            else {
                return new TLAPIResponseFolderFileNode(TLAPIResult.SAL_File_Not_Found);
            }
        }

        public override Stream ReadFile()
        {
            return null;
        }

        public override TLAPIResponseCreateShares CreateShare(string[] shareReceiverEmails, StorageAccessPermissions access)
        {
            return new TLAPIResponseCreateShares(TLAPIResult.Bad_Request, "Feature not available for RootNode!");
        }

        public override TLAPIResponseBool Rename(string newName)
        {
            return new TLAPIResponseBool(TLAPIResult.Bad_Request, false);
        }

        public override Stream ScaledImage(int width, int height, bool keepAspectRatio, bool useDiskCache)
        {
            return null;
        }
    }
}
