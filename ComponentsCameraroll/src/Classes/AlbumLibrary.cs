using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using BaseServer.Core.SAL;
using BaseServer.Core.SAL.Helper;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;

using SharedClasses;
using SharedClasses.DependencyResolver;
using SharedClasses.Defines;
using SharedClasses.Helper;
using SharedClasses.Models;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

using Debug = System.Diagnostics.Debug;

namespace Components.Cameraroll.Classes
{
    /// <summary>
    /// This Class offers services regarding albums.
    /// </summary>
    internal class AlbumLibrary
    {
        private VerifiedAuthenticationToken UserAuthToken;

        private static ICameraRollDatabase dataAccess_Cameraroll = Resolver.Resolve<ICameraRollDatabase>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Components.Cameraroll.Classes.AlbumLibrary"/> class.
        /// </summary>
        /// <param name='userAuthToken'>
        /// User auth token.
        /// </param>
        public AlbumLibrary(VerifiedAuthenticationToken userAuthToken)
        {
            if (null != userAuthToken)
            {
                this.UserAuthToken = userAuthToken;
            }
            else
            {
                throw new UnauthorizedAccessException("A user tried to instantiate a AlbumLibrary Object without a Token.");
            }
        }

        /// <summary>
        /// Gets the data access for AlbumLibrary.
        /// </summary>
        /// <returns>
        /// The data access layer.
        /// </returns>
        private static ICameraRollDatabase GetDataAccess()
        {
            return AlbumLibrary.dataAccess_Cameraroll;
        }

        /// <summary>
        /// Gets the subfolder in the albums folder.
        /// This returns the folders, that are in the "albums" subdirectory in cameraroll.
        /// </summary>
        /// <returns>
        /// TLAPIResponseFolderFileNode
        /// </returns>
        /// <param name='photoAlbumIndexer'>
        /// Album indexer. Can't be null
        /// </param>
        /// <param name='verifiedUserToken'>
        /// User auth token.
        /// </param>
        /// <param name='instanceID'>
        /// ID of the client.
        /// </param>
        /// <param name='index'>
        /// Index of the first album to return.
        /// </param>
        /// <param name='count'>
        /// How many albums related to this node should be shown in one query?
        /// </param>
        /// <param name='shareID'>
        /// Share ID is getAlbumFolders is instanced from a shared node, else use empty Guid.
        /// </param>
        internal static TLAPIResponseFolderFileNode GetAlbumFolders(AlbumIndexer photoAlbumIndexer, VerifiedAuthenticationToken verifiedUserToken, Guid instanceID, int index, int count, Guid shareID)
        {
            List<FolderFileNode> internalFoldersFolderNode = new List<FolderFileNode>();

            Dictionary<string, List<long>> albumsFolders = photoAlbumIndexer.GetSampleIDFolderIndex(4, true);
            bool indexDirty = false;

            List<string> albumFolders = new List<string>();

            foreach (KeyValuePair<string, List<long>> folderNames in albumsFolders)
            {
                albumFolders.Add(folderNames.Key);
            }

            albumFolders.Sort();

            if (index < 0)
            {
                index = 0;
            }

            if (index > albumFolders.Count)
            {
                index = albumFolders.Count;
            }

            if (albumFolders.Count < index + count)
            {
                count = albumFolders.Count - index;
            }

            albumFolders = albumFolders.GetRange(index, count);

            string sharePath = string.Empty;

            if (shareID != Guid.Empty)
            {
                sharePath = shareID.ToString("N") + "/";
            }

            foreach (string albumFolder in albumFolders)
            {
                FolderFileNode folderNode = GetAlbumFolderFileNode(instanceID, photoAlbumIndexer, sharePath, albumFolder, verifiedUserToken.UserID);

                if (null == folderNode)
                {
                    indexDirty = true;
                    continue;
                }

                List<long> listOfPhotoIds = albumsFolders[albumFolder];

                string photoIds = string.Empty;

                List<Photo> albumImages = GetDataAccess().GetPhotosByIds(listOfPhotoIds, instanceID);

                foreach (Photo photo in albumImages)
                {
                    if (GetDataAccess().PhotoExists (photo, instanceID))
                    {
                        photoIds = photoIds + photo.ID.ToString() + ",";
                    }
                }

                if (photoIds.Length > 0)
                {
                    photoIds = photoIds.Remove(photoIds.Length - 1);
                }

                folderNode.AddProperty(FolderFileNode.FolderFileProperty.CAMERAROLL_ID_LIST, photoIds);

                internalFoldersFolderNode.Add(folderNode);
            }

            if (indexDirty)
            {
                // Something went wrong. It could be that an file does not exist anymore
                photoAlbumIndexer.SetDirty();
            }

            return new TLAPIResponseFolderFileNode(TLAPIResult.SUCCESS, string.Empty, internalFoldersFolderNode);
        }

        /// <summary>
        /// Returns a <see cref="FolderFileNode"/> for a Cameraroll album.
        /// </summary>
        /// <returns>
        /// The cameraroll FolderFileNode.
        /// </returns>
        /// <param name='instanceID'>
        /// Instance ID.
        /// </param>
        /// <param name='photoAlbumIndexer'>
        /// The album indexer, must not be null.
        /// </param>
        /// <param name='sharePath'>
        /// Path to the share, is Empty for Private Photos.
        /// </param>
        /// <param name='title'>
        /// The Album name, is the name of the folder in the "albums" subdirectory.
        /// </param>
        internal static FolderFileNode GetAlbumFolderFileNode(Guid instanceID, AlbumIndexer photoAlbumIndexer,
            string sharePath, string title, Guid userID)
        {
            string fileNodeId = instanceID.ToString("N") + "/";
            if (!string.IsNullOrEmpty(sharePath)) fileNodeId += sharePath.TrimEnd('/') + "/";
            else fileNodeId += "cameraroll/";
            fileNodeId += "albums/";

            FolderFileNode result = new FolderFileNode(fileNodeId + title);
            result.ImagePreview = true;
            result.FileSize = photoAlbumIndexer.GetFilesInFolder(title).Count();
            result.Title = title;
            result.Type = FolderFileNode.FolderFileNodeType.CAMERAROLL_ALBUM;
            result.DocTypeName = string.Empty;
            result.UpdatedAt = new DateTime();
            result.IsDirectory = true;

            // Get the folder permissions
            StorageAccessPermissions permissions;
            if (CameraRollNode.CamerarollFolderPermissions.TryGetValue(instanceID.ToString("N") + "_" + userID.ToString("N"), out permissions))
                result.Permissions = permissions;
            else
                result.Permissions = StorageAccessPermissions.None;

            return result;
        }

        /// <summary>
        /// Gets the photos in album.
        /// </summary>
        /// <returns>
        /// The photos in album.
        /// </returns>
        /// <param name='photoAlbumIndexer'>
        /// Photo album indexer.
        /// </param>
        /// <param name='verifiedUserToken'>
        /// User auth token.
        /// </param>
        /// <param name='targetInstanceID'>
        /// ID of the client.
        /// </param>
        /// <param name='shareID'>
        /// Share the direcotry was accessed from. Use Empty when the folder is private.
        /// </param>
        /// <param name='albumTitle'>
        /// Album title, can't be null or empty.
        /// </param>
        internal TLAPIResponseFolderFileNode GetPhotosInAlbum(AlbumIndexer photoAlbumIndexer, VerifiedAuthenticationToken verifiedUserToken, Guid targetInstanceID, Guid shareID, string albumTitle)
        {
            List<FolderFileNode> resultList = new List<FolderFileNode>();

            List<long> photoIndices = photoAlbumIndexer.GetFilesInFolder(albumTitle);

            List<Photo> images;

            try
            {
                images = GetDataAccess().GetPhotosByIds(photoIndices, targetInstanceID);
            }
            catch (Exception ex)
            {
                return new TLAPIResponseFolderFileNode(TLAPIResult.DATABASE_ACCESS_FAILED, ex.Message, resultList);
            }

            foreach (Photo photo in images)
            {
                string sharePath = string.Empty;

                if (shareID != Guid.Empty)
                {
                    sharePath = shareID.ToString("N") + "/";
                }

                FolderFileNode node = PhotoLibrary.GetFolderFileNodeFromPhoto(targetInstanceID, photoAlbumIndexer, sharePath, photo, verifiedUserToken.UserLanguage, verifiedUserToken.UserID, null);
                if (null == node)
                {
                    continue;
                }
                node.AddProperty(FolderFileNode.FolderFileProperty.CAMERAROLL_DATE_TAKEN, photo.DateTaken);
                resultList.Add(node);
            }

            return new TLAPIResponseFolderFileNode(TLAPIResult.SUCCESS, string.Empty, resultList);
        }
    }
}
