using System;
using System.Collections.ObjectModel;
using System.IO;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.Properties;

using BaseServer.Core.DAL;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;

using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.Core.SAL
{
    /// <summary>
    /// Interface to a shares virtual node at a given path
    /// </summary>
    class SharesNode : StorageNode
    {
        #region Constructors
        public SharesNode(string nodePath, VerifiedAuthenticationToken authToken, StorageAccessProvider storageAccessProvider) :
            base(nodePath, authToken, storageAccessProvider)
        {
            if (AllowAccessToShares(authToken, storageAccessProvider))
            {
                IsDirectory = true;
                ImagePreview = false;
                Type = FolderFileNode.FolderFileNodeType.Shares;
                DocTypeName = TranslationGetter.Get("Share", authToken.UserLanguage);
                FileSize = GetNumberOfAllShares(authToken);
                Title = TranslationGetter.Get("Shares", authToken.UserLanguage);
                Permissions = StorageAccessPermissions.Read | StorageAccessPermissions.Modify | StorageAccessPermissions.ChangePerm;
                UpdatedAt = default(DateTime);
            }
            else
            {
                Logging.LogInfo("Some user tried to get access to shares with no rights. UserID: {0}", authToken.UserID.ToString("N"));
            }
        }
        #endregion

        /// <summary>
        /// All users are allowed to access the share virtual folder. The Client has to make sure that this virtual folder is shown or
        /// hidden according to the wishes of the current user
        /// </summary>
        /// <returns></returns>
        internal static bool AllowAccessToShares(VerifiedAuthenticationToken token, StorageAccessProvider storageAccessProvider)
        {
            if (token == null)
                return false;

            DataAccess dataAccess = storageAccessProvider.GetDataAccess(token);
            if ((token.IsLocalAccess && dataAccess.GetSharesForUser().Count == 0) || storageAccessProvider.LocalInstanceOwnerId == token.UserID)
            {
                return true;
            }
            foreach (Share share in dataAccess.Shares)
            {
                // Whether the current user may access or modify pah permissions with shares
                if (share.RootPath == share.InstanceID
                    && token.UserID == share.UserID
                    && share.Permissions == (StorageAccessPermissions.Read | StorageAccessPermissions.Modify | StorageAccessPermissions.ChangePerm))
                    return true;
            }

            // User was not allowed to have/access a share
            return false;
        }

        private int GetNumberOfAllShares(VerifiedAuthenticationToken verifiedUserToken)
        {
            Collection<Share> allShares = storageAccessProvider.GetDataAccess(verifiedUserToken).SharesForAllUsers;
            return allShares?.Count ?? 0;
        }

        #region StorageNode methods

        /// <summary>
        /// Returns a given directories list of child nodes
        /// </summary>
        /// <returns>Child directories or null if something went wrong</returns>
        public override TLAPIResponseFolderFileNode GetChildren()
        {
            string uuidString = Id.Split('/')[0];
            return storageAccessProvider.GetSharesAsFolderFileNodes(new Guid(uuidString), RequestAuthToken);
        }

        /// <summary>
        /// Returns the byte array of a scaled image file
        /// </summary>
        /// <param name="width">Max Width of returned image</param>
        /// <param name="height">Max Height of returned image</param>
        public override Stream ScaledImage(int width, int height, bool keepAspectRatio, bool useDiskCache)
        {
            throw new InvalidOperationException();
        }

        public override Stream ReadFile()
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Delete shares is not supported
        /// </summary>
        /// <param name="moveToRecycleBin"></param>
        /// <returns></returns>
        public override TLAPIResponse Delete(bool moveToRecycleBin)
        {
            return new TLAPIResponse(TLAPIResult.FAIL_NOT_EXIST, "Cannot delete virtual folder <{0}>.", Id);
        }

        /// <summary>
        /// Checks whether this WinNode exists
        /// </summary>
        public override bool Exists
        {
            get { return true; }
        }
        #endregion

        /// <summary>
        /// Cannot create new shares on the root shares node.
        /// </summary>
        /// <param name="shareReceiverEmails">Email of who the shares should be sent to</param>
        /// <param name="permissions">The permissions that the receiver should have</param>
        /// <returns></returns>
        public override TLAPIResponseCreateShares CreateShare(string[] shareReceiverEmails, StorageAccessPermissions permissions)
        {
            throw new InvalidOperationException();
        }

        public override TLAPIResponse SetFileContents(Stream fileContents, DateTime mtime, Operations.SALMoveCopyState fileOperationState)
        {
            return new TLAPIResponse(TLAPIResult.FAIL_NOT_EXIST, "Cannot replace shares node.");
        }

        public override TLAPIResponseBool CreateDirectory()
        {
            return new TLAPIResponseBool(TLAPIResult.FAIL_VIRTUAL_NODE, false, "Cannot create directory on shares node.");
        }

        public override TLAPIResponseBool Rename(string newName)
        {
            return new TLAPIResponseBool(TLAPIResult.FAIL_NOT_EXIST, false, "Cannot rename shares node.");
        }
    }
}
