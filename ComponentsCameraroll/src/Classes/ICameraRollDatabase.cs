using System;
using System.Collections.Generic;

using BaseServer.Core.SAL;
using BaseServer.TransportObjects.FilesFolders;

using SharedClasses.DependencyResolver;
using SharedClasses.Models;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace Components.Cameraroll.Classes
{
    /// <summary>
    /// An interface to access the internal CameraRoll Database
    /// </summary>
    internal interface ICameraRollDatabase : IDependencyService
    {
        /// <summary>
        /// Return a list of all photos in the camera roll database
        /// </summary>
        /// <param name="localInstanceId">The ID of the local instance</param>
        /// <param name="token">The user token</param>
        /// <returns>A list with all photos, could be empty</returns>
        List<Photo> GetPhotos(Guid localInstanceId, VerifiedAuthenticationToken token);

        /// <summary>
        /// Returns a List of Photo object matching a List of photo IDs.
        /// </summary>
        /// <returns>The photos matching the IDs, raises an exception if the photo intended to be returned does not exist.</returns>
        /// <param name="photoIndices">The photo IDs</param>
        /// <param name="instanceID">The ID of this instance</param>
        List<Photo> GetPhotosByIds(List<long> photoIndices, Guid instanceID);

        /// <summary>
        /// This Method returns a list of photos number of images and year and month
        /// corresponding to the given date/requirements
        /// </summary>
        /// <param name="year">
        /// The year.
        /// </param>
        /// <param name="month">
        /// The month.
        /// </param>
        /// <param name="localInstanceId">The ID of the local instance</param>
        /// <param name="token">The user token</param>
        List<Photo> GetPhotosByMonth(int year, int month, Guid localInstanceId, VerifiedAuthenticationToken token);

        /// <summary>
        /// This method returns a list of months where there are images taken
        /// </summary>
        /// <param name="localInstanceId">The ID of the local instance</param>
        /// <param name="token">The user token</param>
        Dictionary<int, Dictionary<int, int>> MonthsWithPhotos(Guid localInstanceId, VerifiedAuthenticationToken token);

        /// <summary>
        /// Gets all exiting photos with their paths and identifiers
        /// </summary>
        /// <param name="localInstanceId">
        /// The local Instance ID form which to get the photo
        /// </param>
        /// <returns> A list of all photos with their native paths on the system and their Id </returns>
        List<Tuple<string, long>> GetPhotoPathIds(Guid localInstanceId);

        /// <summary>
        /// Returns a <see cref="Photo"/> object for the given id and Local Instance ID
        /// </summary>
        /// <param name="photoId">
        /// The photo id which should be returned
        /// </param>
        /// <param name="localInstanceId">
        /// The local instance id form which the photo should be returned
        /// </param>
        /// <returns>A <see cref="Photo"/> Object</returns>
        Photo GetPhoto(long photoId, Guid localInstanceId);

        /// <summary>
        /// This method returns the number of all photos in the database.
        /// </summary>
        /// <param name="localInstanceId">The ID of the local instance</param>
        /// <param name="token">The user token</param>
        /// <returns>Number of photos, 0 if no photos are stored in the DB.</returns>
        long NumberOfPhotos(Guid localInstanceId, VerifiedAuthenticationToken token);

        /// <summary>
        /// Converts a "Photo" to a "FolderFileNode"
        /// </summary>
        /// <param name="photoId">The ID of the photo for which we want the FolderFileNode</param>
        /// <param name="localInstanceId">The ID of this instance</param>
        /// <param name="language">The user language</param>
        /// <param name="shareId">Is Guid.Empty if there is currently no access via a share</param>
        /// <returns>The FolderFileNode for that photo</returns>
        FolderFileNode GetFolderFileNode(long photoId, Guid localInstanceId, string language, Guid shareId);

        /// <summary>
        /// This method checks if the given photo exists
        /// </summary>
        /// <param name="photo">The photo we want to check</param>
        /// <param name="localInstanceId">The ID of this instance</param>
        bool PhotoExists(Photo photo, Guid localInstanceId);
    }
}
