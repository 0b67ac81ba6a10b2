/*
 * Turns a node path into the matching StorageNode for a requesting user, and gives nodes access to
 * the local Instance. GetStorageAccess normalizes and screens the path. StorageTypeFromNodePath
 * classifies it by its instance prefix, its share segment and the user's rights.
 * StorageNodeFromType then builds the node, taking optional kinds from components on
 * ServerSingleton. The remaining members forward to the Instance given to the constructor,
 * covering file operation state, share removal, remote access tokens, data access and connection
 * state.
 */
using System.Linq;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Tunnel.RequestReply;
using SharedClasses;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BaseServer.Core.Common;
using BaseServer.Core.DAL;
using BaseServer.Core.SAL.FolderWatcher;
using BaseServer.Core.SAL.Transfers.SenderClientEndpoint;
using BaseServer.Core.TL;
using BaseServer.TransportObjects.Operations.Transfers;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.MetaData;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.Core.SAL
{
    public class StorageAccessProvider
    {
        readonly Instance localInstance;

        internal StorageAccessProvider(Instance localInstance)
        {
            this.localInstance = localInstance;
        }

        public Guid LocalInstanceOwnerId
        {
            get { return localInstance.OwnerID; }
        }

        public Guid LocalInstanceId
        {
            get { return localInstance.InstanceID; }
        }

        public StorageNode GetStorageAccess(string nodePath, VerifiedAuthenticationToken requestAuthToken)
        {
            try
            {
                if (nodePath == null) return null;
                // Backslashes become slashes first, so Windows-style paths are screened too:
                // "id\..\x" becomes "id/../x" and is rejected. The check is a plain substring
                // test, so a segment such as "..cache" after a slash is refused as well.
                nodePath = nodePath.Replace('\\', '/');
                if (nodePath.Contains("/.."))
                {
                    Logging.LogError("\"/../\" in the path is not allowed for security reasons (node id was <{0}>).", nodePath);
                    return null;
                }
                var type = StorageTypeFromNodePath(nodePath, requestAuthToken);
                // An INVALID classification is treated as a path on a remote instance.
                if (type == StorageType.INVALID) type = StorageType.REMOTE_INSTANCE;
                if (type == StorageType.INVALID)
                {
                    Logging.LogError("Invalid storage type for path <{0}>.", nodePath);
                    return null;
                }
                StorageNode st = StorageNodeFromType(type, nodePath, requestAuthToken);
                return st;
            }
            catch (UnauthorizedAccessException ex)
            {
                Logging.LogError("Unable to get storage node for {0}: Missing rights.", nodePath, ex);
                return null;
            }
            catch (Exception ex)
            {
                Logging.LogError("Unable to get storage node for {0}: {1}.", nodePath, ex);
                return null;
            }
        }

        /// <summary>
        /// Empty paths and paths shorter than three characters are ROOT. A path that neither starts
        /// with this instance's ID nor names a demo device is REMOTE_INSTANCE. Otherwise the share
        /// segment decides, and a non-share path without a granting condition throws
        /// UnauthorizedAccessException.
        /// </summary>
        internal StorageType StorageTypeFromNodePath(string nodePath, VerifiedAuthenticationToken requestAuthToken)
        {
            if (string.IsNullOrEmpty(nodePath) || nodePath.Length < 3) return StorageType.ROOT;
            if (nodePath.StartsWith(LocalInstanceId.ToString("N"), StringComparison.Ordinal)
                || (ServerSingleton.Instance.Components.DemoClient != null && ServerSingleton.Instance.Components.DemoClient.IsDemoDevice(nodePath)))
            {
                // A demo device path enters this branch without the local instance prefix. It is
                // flagged as remote, and that flag later grants access.
                bool isRemote = !nodePath.StartsWith(LocalInstanceId.ToString("N"), StringComparison.Ordinal);
                var shareName = StorageNode.ShareNameFromNodePath(nodePath);
                // No share segment means the instance's own root, e.g. just "<instance id>".
                if (string.IsNullOrEmpty(shareName)) return StorageType.LOCAL_ROOT;
                var dataAccess = localInstance.GetDataAccess(requestAuthToken);
                Guid shareId;
                // A GUID segment is looked up as a share in the data access layer, and an unknown
                // share defaults to FILE_SYSTEM.
                if (Guid.TryParse(shareName, out shareId))
                {
                    var type = dataAccess.GetShareType(shareId);
                    if (type == StorageType.INVALID) type = StorageType.FILE_SYSTEM;
                    // A LOCAL_ROOT share addressed below its top level is a file system path.
                    // "<id>/<share>" splits into two parts and stays LOCAL_ROOT, while
                    // "<id>/<share>/docs" splits into three and becomes FILE_SYSTEM.
                    if (type == StorageType.LOCAL_ROOT)
                    {
                        string[] nodeParts = nodePath.Split('/');
                        if (nodeParts.Length > 2)
                        {
                            type =  StorageType.FILE_SYSTEM;
                        }
                    }
                    return type;
                }
                else
                {
                    var nodeParts = nodePath.Split('/');
                    // Virtual folders are chosen by an exact match on the second path part.
                    if (nodeParts[1] == "favorites")
                    {
                        return StorageType.FAVORITES;
                    }
                    if (nodeParts[1] == "shares")
                    {
                        return StorageType.SHARES;
                    }
                    if (nodeParts[1] == "cameraroll")
                    {
                        return StorageType.CAMERAROLL;
                    }
                    // Any other non-GUID segment is a path inside the instance share. It is
                    // allowed only if at least one of these conditions holds.
                    if ((dataAccess != null && (dataAccess.InstanceShareExists())                  //an instance share exists
                        || localInstance.OwnerID == requestAuthToken.UserID                             //User is Owner of Instance
                        || (requestAuthToken.IsLocalAccess && dataAccess.GetSharesForUser().Count == 0) //Local User has no Shares
                        || requestAuthToken.IsThirdPartyToken                                           //Third Party requests LOCAL_ROOT
                        || isRemote                                                                     //Instance share requested remote
                        ))
                    {
                        // Stripping the instance ID and leading slashes leaves a path relative to
                        // the instance. These prefix tests then catch segments that start with,
                        // but do not equal, the folder names, e.g. "<id>/favorites2/a" becomes
                        // "favorites2/a" and is typed FAVORITES.
                        string relativePath = nodePath.Replace(localInstance.InstanceID.ToString("N"), string.Empty);
                        relativePath = relativePath.TrimStart('/');
                        if (relativePath.StartsWith("cameraroll", StringComparison.Ordinal))
                        {
                            return StorageType.CAMERAROLL;
                        }
                        if (relativePath.StartsWith("favorites", StringComparison.Ordinal))
                        {
                            return StorageType.FAVORITES;
                        }
                        return StorageType.FILE_SYSTEM;
                    }
                    Logging.LogError("User " + requestAuthToken.UserID.ToString("N") + " requested node '" + nodePath + "' with missing rights.");
                    throw new UnauthorizedAccessException();
                }
            }
            return StorageType.REMOTE_INSTANCE;
        }

        /// <summary>
        /// Maps each type to its node class. AWS, camera roll, favorites and inbox nodes come from
        /// optional components, and the result is null when the component is absent.
        /// </summary>
        internal StorageNode StorageNodeFromType(StorageType type, string nodePath, VerifiedAuthenticationToken requestAuthToken)
        {
            switch (type)
            {
                case StorageType.ROOT:
                    return new RootNode(requestAuthToken, this);
                case StorageType.FILE_SYSTEM:
                    return new FileSystemNode(nodePath, requestAuthToken, this);

                case StorageType.AWS_S3_BUCKET:
                    if (ServerSingleton.Instance.Components.ExternalStorage != null)
                        return ServerSingleton.Instance.Components.ExternalStorage.GetAWSRootNode(nodePath, requestAuthToken, this);
                    Logging.LogError("ExternalStorage Component missing");
                    return null;
                case StorageType.AWS_S3_FILE_SYSTEM_NODE:
                    if (ServerSingleton.Instance.Components.ExternalStorage != null)
                        return ServerSingleton.Instance.Components.ExternalStorage.GetAWSFileSystemNode(nodePath, requestAuthToken, this);
                    Logging.LogError("ExternalStorage Component missing");
                    return null;

                case StorageType.LOCAL_ROOT:
                    return new LocalRootNode(nodePath, localInstance, requestAuthToken, this);
                case StorageType.REMOTE_INSTANCE:
                    RemoteInstanceNode remoteInstanceNode;
                    try
                    {
                        // The RemoteInstanceNode constructor throwing NotSupportedException is
                        // treated as the remote device being unreachable, giving null.
                        remoteInstanceNode = new RemoteInstanceNode(nodePath, requestAuthToken, this);
                    }
                    catch (NotSupportedException)
                    {
                        Logging.LogError("Could not access remote device - probably offline.");
                        return null;
                    }
                    return remoteInstanceNode;
                case StorageType.CAMERAROLL:
                    if (ServerSingleton.Instance.Components.Cameraroll != null) return ServerSingleton.Instance.Components.Cameraroll.GetCameraRollNode(nodePath, requestAuthToken, LocalInstanceOwnerId, this);
                    return null;
                case StorageType.SHARES:
                    return new SharesNode(nodePath, requestAuthToken, this);
                case StorageType.FAVORITES:
                    if (ServerSingleton.Instance.Components.Favorites != null) return ServerSingleton.Instance.Components.Favorites.GetFavoritesNode(nodePath, requestAuthToken, this);
                    return null;
                case StorageType.INBOX:
                    if (ServerSingleton.Instance.Components.Inbox != null) return ServerSingleton.Instance.Components.Inbox.GetInboxNode(nodePath, requestAuthToken, this);
                    return null;
            }
            // Types without a case, such as INVALID, log a warning and yield null.
            Logging.LogWarning("Unknown storage type {0}.", type);
            return null;
        }


        /// <summary>
        /// Forwarded unchanged to the Instance, as are the members below, so code holding this
        /// provider can reach those instance services.
        /// </summary>
        internal SALFileOperationStateInternal GetInternalFileOperationState(string fileOperationID)
        {
            return localInstance.GetInternalFileOperationState(fileOperationID);
        }

        internal void UpdateFileOperationState(string fileOperationID, SALFileOperationStateInternal state)
        {
            localInstance.UpdateFileOperationState(fileOperationID, state);
        }

        public TLAPIResponse RemoveLocalShare(Guid shareId, VerifiedAuthenticationToken verifiedUserToken)
        {
            return localInstance.RemoveLocalShare(shareId, verifiedUserToken);
        }

        public string GetInstanceDisplayName(VerifiedAuthenticationToken verifiedUserToken, Guid instanceId)
        {
            return localInstance.GetInstanceDisplayName(verifiedUserToken, instanceId);
        }

        public void ClearInstancesInfoCacheForUser(Guid userID)
        {
            localInstance.ClearInstancesInfoCacheForUser(userID);
        }

        public RemoteInstanceAccessToken GetRemoteInstanceAccessTokenForUser(VerifiedAuthenticationToken verifiedUserInstanceAccessToken, Guid destinationInstanceID)
        {
            return localInstance.GetRemoteInstanceAccessTokenForUser(verifiedUserInstanceAccessToken, destinationInstanceID);
        }

        internal Core.TL.ITLAPI GetTLClientToInstance(Guid instanceID)
        {
            return localInstance.GetTLClientToInstance(instanceID);
        }

        public DataAccess GetDataAccess(VerifiedAuthenticationToken requestingUserAuthToken)
        {
            return localInstance.GetDataAccess(requestingUserAuthToken);
        }

        public TLAPIResponseFolderFileNode GetSharesAsFolderFileNodes(Guid targetInstanceID, VerifiedAuthenticationToken verifiedUserToken)
        {
            return localInstance.GetSharesAsFolderFileNodes(targetInstanceID, verifiedUserToken);
        }

        internal TLAPIResponseRootNodes GetRootNodes(VerifiedAuthenticationToken verifiedUserToken)
        {
            return localInstance.GetRootNodes(verifiedUserToken);
        }

        internal bool GetRemoteInstanceConnectionState(Guid guid)
        {
            // Connection state is read from the Instance's NetworkConnectionsManager rather than
            // from the Instance itself.
            return localInstance.NetworkConnectionsManager.GetRemoteInstanceConnectionState(guid);
        }
    }

}
