using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseServer.Core;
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

namespace Components.Cameraroll.Classes
{
    /// <summary>
    /// This class offers service regarding the Photolibrary.
    /// </summary>
    internal class PhotoLibrary
    {
        private VerifiedAuthenticationToken UserAuthToken;

        private static ICameraRollDatabase dataAccess_Cameraroll = Resolver.Resolve<ICameraRollDatabase>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Components.Cameraroll.Classes.PhotoLibrary"/> class.
        /// </summary>
        /// <param name='userAuthToken'>
        /// User auth token.
        /// </param>
        public PhotoLibrary(VerifiedAuthenticationToken userAuthToken)
        {
            if (null != userAuthToken)
            {
                this.UserAuthToken = userAuthToken;
            }
            else
            {
	            throw new UnauthorizedAccessException("A user tried to instantiate a PhotoLibrary Object without a Token.");
            }
        }

        /// <summary>
        /// Gets the data access for PhotoLibrary.
        /// </summary>
        /// <returns>
        /// The data access layer.
        /// </returns>
        private static ICameraRollDatabase GetDataAccess()
        {
            return PhotoLibrary.dataAccess_Cameraroll;
        }

        /// <summary>
        /// This method returns a dictionary with the months as index, and the number of images for this month as value
        /// </summary>
        /// <returns>
        /// Dictionary of ints including "years", "months" as strings and "numberOfPhotos" as int
        /// </returns>
        /// <param name='storageAccessProvider'>
        /// Instance of the StorageAccessProvider class
        /// </param>
        internal TLAPIResponseDoubleIndexDictionary MonthsWithPhotosSorted(
            StorageAccessProvider storageAccessProvider)
        {
            // We use a dictionary here, since the sorting only operates on keys, not on values
            Dictionary<int, Dictionary<int, int>> result =
                GetDataAccess().MonthsWithPhotos(storageAccessProvider.LocalInstanceId, this.UserAuthToken);

            if (result == null)
            {
                return new TLAPIResponseDoubleIndexDictionary(TLAPIResult.DATABASE_ACCESS_FAILED,
                    new SortedDictionary<int, SortedDictionary<int, int>>(), "Unable to access or read from database");
            }

            SortedDictionary<int, SortedDictionary<int, int>> sortedYearsMonthsWithPhotos = new SortedDictionary<int, SortedDictionary<int, int>>();

            foreach (KeyValuePair<int, Dictionary<int, int>> entry in result)
            {
                SortedDictionary<int, int> sortedList = new SortedDictionary<int, int>();
                foreach (KeyValuePair<int, int> monthEntries in entry.Value)
                {
                    sortedList.Add(monthEntries.Key, monthEntries.Value);
                }
                sortedYearsMonthsWithPhotos.Add(entry.Key, sortedList);
            }

            return new TLAPIResponseDoubleIndexDictionary(TLAPIResult.SUCCESS, sortedYearsMonthsWithPhotos);
        }

        /// <summary>
        /// Returns a <see cref="FolderFileNode"/> for the given photoId
        /// </summary>
        /// <returns>
        /// The FolderFileNode.
        /// Returns null, when the associated SAL does not exist.
        /// </returns>
        /// <param name='photoId'>
        /// The ID of the Photo
        /// </param>
        /// <param name='shareId'>
        /// Share ID, should be Guid.Empty if the requested Node is not shared 
        /// </param>
        /// <param name='storageAccessProvider'>
        /// The StorageAccessProvider object
        /// </param>
        internal FolderFileNode FolderFileNodeFromPhotoId (long photoId, Guid shareId, StorageAccessProvider storageAccessProvider)
        {
            try
            {
                var folderFileNode = GetDataAccess().GetFolderFileNode(photoId, storageAccessProvider.LocalInstanceId, this.UserAuthToken.UserLanguage, shareId);
                if (folderFileNode != null)
                {
                    folderFileNode.AddProperty(FolderFileNode.FolderFileProperty.THUMBNAIL_ALREADY_PREPARED, "true");
                }

                return folderFileNode;
            }
            catch (FileNotFoundException)
            {
                Logging.LogError ("FolderFileNodeFromPhotoId failed, photoId '" + photoId + "'");
                return null;
            }
        }

        /// <summary>
        /// This Method returns a list of all photositemformats corresponding to the given date/requirements.
        /// </summary>
        /// <returns>
        /// TLAPIResponseFolderFileNode.
        /// </returns>
        /// <param name='year'>
        /// The year.
        /// </param>
        /// <param name='month'>
        /// The month.
        /// </param>
        /// <param name='index'>
        /// The index of the first photo item that is returned.
        /// Examples: when index is 0 and limit is 10. This means 10 images will be returned that are in the
        /// first 10 positions of photo array. If index is 10 and limit is 10. 10 images will be returned
        /// starting at position 10.
        /// </param>
        /// <param name='limitTo'>
        /// The maximum number of photos that should be returned. -1 means all images in that month are returned.
        /// </param>
        /// <param name='shareId'>
        /// When the Node should be accessed over a share, the share Id should be set here, else Guid.Empty
        /// </param>
        /// <param name='storageAccessProvider'>
        /// The instance of the StorageAccessProvider
        /// </param>
        internal TLAPIResponseFolderFileNode PhotosByMonth(int year, int month, int index, int limitTo, Guid shareId,
                                                           StorageAccessProvider storageAccessProvider)
        {
            List<FolderFileNode> resultNodes = new List<FolderFileNode>();

            int missedFileCount = 0;
            List<Photo> photoList = GetDataAccess().GetPhotosByMonth(year, month, storageAccessProvider.LocalInstanceId, this.UserAuthToken);

            if (photoList.Count > 0)
            {
                if (index != 0)
                {
                    // Prevent going into array bounds
                    limitTo = limitTo == -1 ? photoList.Count - index : Math.Min(limitTo, photoList.Count - index);

                    photoList = index < photoList.Count ? photoList.GetRange(index, limitTo) : new List<Photo>();
                }
                else if (limitTo != -1)
                {
                    // Prevent going into array bounds
                    limitTo = Math.Min(limitTo, photoList.Count);

                    photoList = photoList.GetRange(0, limitTo);
                }

                foreach (Photo photo in photoList)
                {
                    if (OSHelper.GetCurrentOS() != OSType.Android && !GetDataAccess().PhotoExists(photo, storageAccessProvider.LocalInstanceId))
                    {
                        missedFileCount++;
                        continue;
                    }

                    FolderFileNode folderFileNode = FolderFileNodeFromPhotoId(photo.ID, shareId, storageAccessProvider);

                    resultNodes.Add(folderFileNode);
                }
            }

            if (missedFileCount == 0)
            {
                return new TLAPIResponseFolderFileNode(TLAPIResult.SUCCESS, null, resultNodes);
            }

            // Since no indexer is involved here, we can just set the database dirty, as the indexer will be in sync again after its recreating.
            ServerSingleton.Instance.Components.Cameraroll.PhotoIndexerDirty ();

            return new TLAPIResponseFolderFileNode(TLAPIResult.SUCCESS, missedFileCount.ToString(), resultNodes);
        }

        internal TLAPIResponseFolderFileNode PhotosPrecedingFollowing(StorageAccessProvider storageAccessProvider,
                                                                      string nodePath, int numBefore, int numAfter)
        {
            try
            {
                string[] splittedPath = nodePath.Split(new[] {'/'}, StringSplitOptions.RemoveEmptyEntries);

                Guid shareId;

                Guid.TryParse(splittedPath[1], out shareId);

                List<FolderFileNode> resultNodes = new List<FolderFileNode>();

                ICameraRollDatabase cameraRoll = GetDataAccess();

                List<Photo> photos = cameraRoll.GetPhotos(storageAccessProvider.LocalInstanceId, this.UserAuthToken);

                if (photos.Count <= 0)
                {
                    return new TLAPIResponseFolderFileNode(TLAPIResult.DATABASE_ACCESS_FAILED);
                }

                // File is last entry in given path
                long photoId = Convert.ToInt64(nodePath.Split(new[] { '/' }).Last());

                int photoIndex = 0;
                foreach (Photo photo in photos)
                {
                    if (photoId.Equals(photo.ID))
                    {
                        break;
                    }

                    photoIndex++;
                }

                if (photoIndex == photos.Count)
                {
                    return new TLAPIResponseFolderFileNode(TLAPIResult.UNKNOWN_ERROR, "Photo not found");
                }

                int lowerBound = GetLowerBound(photoIndex, numBefore, numAfter);
                int upperBound = GetUpperBound(photoIndex, numBefore, numAfter, photos.Count);
                for (int counter = lowerBound; counter <= upperBound; counter++)
                {
                    Photo photo = photos.ElementAt(counter);

                    FolderFileNode folderFileNode = FolderFileNodeFromPhotoId(photo.ID, shareId, storageAccessProvider);

                    resultNodes.Add(folderFileNode);
                }

                return new TLAPIResponseFolderFileNode(TLAPIResult.SUCCESS, resultNodes);
            }
            catch (IndexOutOfRangeException ex)
            {
                string message = "PhotoLibrary.PhotosPrecedingFollowing failed: " + ex.Message;
                Logging.LogError(message);
                return new TLAPIResponseFolderFileNode(TLAPIResult.UNKNOWN_ERROR, ex.Message);
            }
            catch (FormatException ex)
            {
                string message = "PhotoLibrary.PhotosPrecedingFollowing failed: " + ex.Message;
                Logging.LogError(message);
                return new TLAPIResponseFolderFileNode(TLAPIResult.UNKNOWN_ERROR, ex.Message);
            }
        }

        /// <summary>
        /// Converts a "Photo" to a "FolderFileNode" and adds relevant properties.
        /// </summary>
        /// <returns>
        /// The FolderFileNode for a Photo.
        /// Returns null, when the photo file does not exist.
        /// </returns>
        /// <param name='instanceID'>
        /// This Instance's ID.
        /// </param>
        /// <param name='photoAlbumIndexer'>
        /// For sortByAlbums only, else null.
        /// </param>
        /// <param name='sharePath'>
        /// Path to the share, is Empty for Private Photos
        /// </param>
        /// <param name='photo'>
        /// Photo.
        /// </param>
        /// <param name='language'>
        /// Language of the user.
        /// </param>
        /// <param name='userID'>
        /// ID of the user.
        /// </param>
        /// <param name='albumIndex'>
        /// Album index. This dictionary has the Image ids as Key, and the Album names an values.
        /// </param>
        internal static FolderFileNode GetFolderFileNodeFromPhoto(Guid instanceID, AlbumIndexer photoAlbumIndexer, string sharePath, Photo photo, string language, Guid userID, Dictionary<long, string> albumIndex = null)
        {
            // Building file node ID, example:
            // If the path is
            // / 82c4d5e82f5645f4b0aed7b6d2c52512 / cameraroll / 1113
            // |_________________________________|           |______|
            //                   |                              |
            // Instance id of the client where ID of the original image  
            // the node came from 
            // 
            // The instance id is used to later serve the file
            string nodeID = instanceID.ToString ("N") + "/";

            if (!String.IsNullOrEmpty (sharePath)) {
                nodeID += sharePath.TrimEnd('/') + "/" + photo.ID;
            } else {
                nodeID += "cameraroll/" + photo.ID;
            }

            FolderFileNode photoNode = new FolderFileNode (nodeID);

            string albumNameForCurrentPhoto = string.Empty;

            if (null != albumIndex)
            {
                // Sorting by albums. We only want the images that have no other existing album
                // assigned or not all albumphotos exist
                try
                {
                    albumIndex.TryGetValue(photo.ID, out albumNameForCurrentPhoto);
                    photoNode.FileSize = photoAlbumIndexer.GetNumFilesInFolder(albumNameForCurrentPhoto);
                }
                catch (ArgumentException)
                {
                    photoNode.FileSize = 0;
                }
                photoNode.Title = albumNameForCurrentPhoto;
                photoNode.Type = FolderFileNode.FolderFileNodeType.CAMERAROLL_ALBUM;
                photoNode.DocTypeName = string.Empty;
                photoNode.UpdatedAt = new DateTime();

                // Get the folder permissions
                StorageAccessPermissions permissions;
                if (CameraRollNode.CamerarollFolderPermissions.TryGetValue (instanceID.ToString("N") + "_" + userID.ToString("N"), out permissions))
                    photoNode.Permissions = permissions;
                else
                    photoNode.Permissions = StorageAccessPermissions.None;
            }
            else
            {
                bool shared = !string.IsNullOrEmpty (sharePath);

                FileInfo fileInfo = new FileInfo (photo.Path);

                if (!fileInfo.Exists)
                {
                    return null;
                }

                photoNode.Title = fileInfo.Name;
                photoNode.FileSize = fileInfo.Length;
                photoNode.Type = FolderFileNode.FolderFileNodeType.FILE;

                photoNode.DocTypeName = FileType.GetFileType (photo.Path, language);
                photoNode.UpdatedAt = fileInfo.LastWriteTime;
                
                photoNode.AddProperty(FolderFileNode.FolderFileProperty.THUMBNAIL_ALREADY_PREPARED, "true");

                // Add permissions
                photoNode.Permissions = shared ? StorageAccessPermissions.READ | StorageAccessPermissions.WRITE | StorageAccessPermissions.CREATE : StorageAccessPermissions.READ;
            }

            photoNode.ImagePreview = true;
            photoNode.IsDirectory = false;

            return photoNode;
        }

        /// <summary>
        /// Gets the lower bound for a given index
        /// </summary>
        /// <param name="actualIndex">center</param>
        /// <param name="numBefore">number of items preceding actual index</param>
        /// <param name="numAfter">number of items following actual index</param>
        private static int GetLowerBound(int actualIndex, int numBefore, int numAfter)
        {
            int lowerBound;
            if (actualIndex - numBefore < 0)
            {
                lowerBound = 0;
            }
            else
            {
                lowerBound = numAfter == 0 ? actualIndex - numBefore : actualIndex + 1;
            }

            return lowerBound;
        }

        /// <summary>
        /// Gets the upper bound for a given index
        /// </summary>
        /// <param name="actualIndex">center</param>
        /// <param name="numBefore">number of items preceding actual index</param>
        /// <param name="numAfter">number of items following actual index</param>
        /// <param name="photoListOfDatabaseCount"></param>
        private static int GetUpperBound(int actualIndex, int numBefore, int numAfter, int photoListOfDatabaseCount)
        {
            int upperBound;
            if (actualIndex + numAfter < photoListOfDatabaseCount)
            {
                // End of list not reached
                upperBound = numBefore == 0 ? actualIndex + numAfter : actualIndex - 1;
            }
            else
            {
                upperBound = photoListOfDatabaseCount - 1;
            }

            return upperBound;
        }
    }
}
