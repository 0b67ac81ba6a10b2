/*
 * Declares the photo component. It manages the folders the photo indexer scans, reports whether an
 * index exists, and offers indexed photos as storage nodes, albums and month groupings that can be
 * read a page at a time. Most queries take the caller's VerifiedAuthenticationToken, and several
 * also take the StorageAccessProvider used to reach the files.
 */
using System;
using System.Collections.Generic;
using BaseServer.Core.SAL;
using SharedClasses.Components;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using BaseServer.TransportObjects.Operations;

namespace BaseServer.Core.Components
{
    public interface ICameraroll : IComponent
    {
        bool IndexCreated();

        /// <summary>
        /// Adding and removing an index path both take the caller's token and the path, and report
        /// their outcome as a TLAPIResponse.
        /// </summary>
        TLAPIResponse AddPhotoIndexerPath(VerifiedAuthenticationToken authToken, string pathToIndex);

        TLAPIResponse RemovePhotoIndexerPath(VerifiedAuthenticationToken authToken, string pathToRemove);

        TLAPIResponseStringList GetPhotoIndexerPaths();

        TLAPIResponse ErasePhotoIndexerData();

        StorageNode GetCameraRollNode(string nodePath, VerifiedAuthenticationToken authToken, Guid localInstanceOwnerId, StorageAccessProvider storageAccessProvider);

        TLAPIResponseLong GetNumAlbums(VerifiedAuthenticationToken authToken, Guid targetInstanceID, Guid shareID);

        TLAPIResponseLong GetNumInAlbum(VerifiedAuthenticationToken authToken, Guid targetInstanceID, Guid shareID, string albumTitle);

		/// <summary>
		/// Album listings are read a page at a time through index and count, and each call names a
		/// target instance and a share. GetNumAlbums and GetNumInAlbum give the totals that go with
		/// these pages.
		/// </summary>
		TLAPIResponseFolderFileNode GetAlbumFolders(VerifiedAuthenticationToken authToken, Guid targetInstanceID,
			int index, int count, Guid shareID);

		TLAPIResponseFolderFileNode GetPhotosInAlbum(VerifiedAuthenticationToken authToken, Guid targetInstanceID,
			int index, int count, Guid shareID, string albumTitle);


        void PhotoIndexerDirty();

        /// <summary>
        /// Returns the month grouping as a plain two-level integer dictionary.
        /// GetMonthsWithPhotosSorted returns the same kind of grouping for a target instance,
        /// wrapped in a TLAPIResponseDoubleIndexDictionary.
        /// </summary>
        System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int,int>> GetMonthsWithPhotos(VerifiedAuthenticationToken authToken, StorageAccessProvider storageAccessProvider);

        TLAPIResponseDoubleIndexDictionary GetMonthsWithPhotosSorted(VerifiedAuthenticationToken authToken, Guid targetInstanceID, StorageAccessProvider storageAccessProvider);

        string GetPhotoRealpath(VerifiedAuthenticationToken authToken, string photoID);


		TLAPIResponseFolderFileNode GetPhotosByMonth(VerifiedAuthenticationToken authToken,
			Guid targetInstanceID, int year, int month, int startIndex, int count,
			Guid shareId, StorageAccessProvider storageAccessProvider);


		/// <summary>
		/// numBefore and numAfter ask for that many photos around nodePath, and isAlbumView is
		/// passed along with the request.
		/// </summary>
		TLAPIResponseFolderFileNode GetPhotosPrecedingFollowing(VerifiedAuthenticationToken authToken, string nodePath, int numBefore, int numAfter, bool isAlbumView, StorageAccessProvider storageAccessProvider);

        /// <summary>
        /// Reads or replaces the indexer's DeviceSetting. SetIndexerSetting reports success as a
        /// bool and, like StartPhotoIndexer, needs the local instance id.
        /// </summary>
        DeviceSetting GetIndexerSetting();
        bool SetIndexerSetting(DeviceSetting setting, Guid localInstanceId);
        void StartPhotoIndexer(Guid localInstanceId);
    }
}
