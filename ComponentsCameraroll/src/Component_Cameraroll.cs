/*
 * Exposes camera-roll photo browsing on a mobile platform by passing ICameraroll calls on to
 * PhotoLibrary, AlbumLibrary, CameraRollNode and the album indexer. StartComponent registers the
 * database factory with the resolver, and the DAL property resolves it on first use, so
 * database-backed calls expect StartComponent to have run. The album methods read the indexer
 * field, so StartPhotoIndexer must run before them. Operations this platform lacks return a
 * NotSupportedOnPlatform response or a fixed value. Several methods log failures and return null
 * or an error response instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SharedClasses;
using SharedClasses.Components;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using BaseServer.Core.Components;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.Core.SAL;
using Components.Cameraroll.Classes;
using SharedClasses.Database;
using SharedClasses.Defines;
using SharedClasses.DependencyResolver;

namespace Components.Cameraroll
{
	public class Component_Cameraroll: ICameraroll, IComponent
	{
		/// <summary>
		/// Assigned only by StartPhotoIndexer; GetCameraRollNode, GetNumInAlbum, GetAlbumFolders,
		/// GetPhotosInAlbum and PhotoIndexerDirty all use this one instance.
		/// </summary>
		Classes.AlbumIndexer photoAlbumIndexer;
		ICameraRollDatabase _dal;
		/// <summary>
		/// Resolved on first access and cached in _dal, so later calls reuse that instance; the
		/// first read must come after StartComponent's registration.
		/// </summary>
		ICameraRollDatabase DAL
		{
			get
			{
				if (_dal == null) {
					_dal = Resolver.Resolve<ICameraRollDatabase> (); 
				}
				return _dal;
			}
		}

		public Component_Cameraroll()
		{ }

		public void StartComponent(Func<DatabaseList, IDB> databaseDelegate)
		{
			// Registers a factory, not an instance, so the database object is built only when DAL
			// is first read; the databaseDelegate argument is not used here.
			Resolver.Register<ICameraRollDatabase> (() => new Classes.Platforms.Database.CameraRollDatabase ());	
		}
		public void StartPhotoIndexer(Guid localInstanceId)
		{
			photoAlbumIndexer = new AlbumIndexer (localInstanceId);
		}
		public void StopComponent()
		{ }
		/// <summary>
		/// An UnauthorizedAccessException from building or querying PhotoLibrary returns null
		/// without logging, and any other failure is logged and also returns null, so a caller gets
		/// null in both cases.
		/// </summary>
		public TLAPIResponseDoubleIndexDictionary GetMonthsWithPhotosSorted(VerifiedAuthenticationToken verifiedUserToken, Guid targetInstanceID, StorageAccessProvider storageAccessProvider)
		{
			TLAPIResponseDoubleIndexDictionary res;
			try
			{
				PhotoLibrary ae = new PhotoLibrary(verifiedUserToken);
				res = ae.MonthsWithPhotosSorted (storageAccessProvider);
			}
			catch (UnauthorizedAccessException)
			{
				return null;
			}
			catch (Exception ex)
			{
				Logging.LogError ("GetMonthsWithPhotosSorted failed: " + ex);
				return null;
			}
			return res;
		}
		public StorageNode GetCameraRollNode(string nodePath,
			VerifiedAuthenticationToken authToken,
			Guid localInstanceOwnerId,
			StorageAccessProvider storageAccessProvider)
		{
			try
			{
				// The node receives the lazily resolved DAL and the shared indexer, which may
				// still be null if StartPhotoIndexer has not run.
				var cameraRollNode = new CameraRollNode(nodePath, authToken, DAL, localInstanceOwnerId,
					storageAccessProvider, photoAlbumIndexer);

				// A path that does not resolve to a known node type yields Unknown and is returned
				// as null, the same result as when construction throws.
				if (cameraRollNode.Type == FolderFileNode.FolderFileNodeType.Unknown)
					return null;

				return cameraRollNode;
			}
			catch (Exception e)
			{
				Logging.LogError("Error loading CameraRoll Node '" + nodePath + "': {0}", e.ToString());
				return null;
			}
		}
		public TLAPIResponse AddPhotoIndexerPath(VerifiedAuthenticationToken authToken, string pathToIndex)
		{
			return new TLAPIResponse(TLAPIResult.NotSupportedOnPlatform, "Not possible for phones.");
		}
		public TLAPIResponse RemovePhotoIndexerPath(VerifiedAuthenticationToken authToken, string pathToRemove)
		{
			return new TLAPIResponse(TLAPIResult.NotSupportedOnPlatform, "Not possible for phones.");
		}
		public TLAPIResponseStringList GetPhotoIndexerPaths()
		{
			return new TLAPIResponseStringList(TLAPIResult.NotSupportedOnPlatform, "Not possible for phones.");
		}
		public TLAPIResponseLong GetNumAlbums(VerifiedAuthenticationToken verifiedUserToken, Guid targetInstanceID, Guid shareID)
		{
			return new TLAPIResponseLong(TLAPIResult.NotSupportedOnPlatform, 0);
		}
		public TLAPIResponseLong GetNumInAlbum(VerifiedAuthenticationToken verifiedUserToken, Guid targetInstanceID, Guid shareID, string albumTitle)
		{
			long count = 0;
			try
			{
				// Counts by enumerating every file the indexer lists for the album title; an
				// ArgumentException is reported as InvalidNodeType, with the count still 0 and the
				// exception message attached.
				count = photoAlbumIndexer.GetFilesInFolder(albumTitle).Count();
			}
			catch (ArgumentException ex)
			{
				return new TLAPIResponseLong(TLAPIResult.InvalidNodeType, count, ex.Message);
			}
			return new TLAPIResponseLong(TLAPIResult.Success, count);
		}
		public TLAPIResponseFolderFileNode GetAlbumFolders(VerifiedAuthenticationToken verifiedUserToken, Guid targetInstanceID, int index, int count, Guid shareID)
		{
			try
			{
				// A token rejection becomes an InvalidToken response; any other exception is
				// logged and rethrown with throw, which keeps its original stack trace.
				return AlbumLibrary.GetAlbumFolders(photoAlbumIndexer, verifiedUserToken, targetInstanceID, index, count, shareID);
			}
			catch (UnauthorizedAccessException)
			{
				return new TLAPIResponseFolderFileNode (TLAPIResult.InvalidToken);
			}
			catch (Exception ex)
			{
				Logging.LogError ("GetAlbumFolders failed: " + ex);
				throw;
			}
		}
		public TLAPIResponseFolderFileNode GetPhotosInAlbum(VerifiedAuthenticationToken verifiedUserToken, Guid targetInstanceID, int index, int count, Guid shareID, string albumTitle)
		{
			try
			{
				AlbumLibrary albumLibrary = new AlbumLibrary(verifiedUserToken);
				return albumLibrary.GetPhotosInAlbum(photoAlbumIndexer, verifiedUserToken, targetInstanceID, shareID, albumTitle);
			}
			catch (UnauthorizedAccessException)
			{
				// Here a token rejection is thrown as a plain Exception rather than returned as an
				// error response, and other exceptions propagate unlogged.
				throw new Exception("Verified token is not valid.");
			}
		}
		public void PhotoIndexerDirty()
		{
			// Marks the shared indexer for refresh; StartPhotoIndexer must have run first.
			photoAlbumIndexer.SetDirty();
		}
		public Dictionary<int,Dictionary<int,int>> GetMonthsWithPhotos(VerifiedAuthenticationToken verifiedUserToken, StorageAccessProvider storageAccessProvider)
		{
			Dictionary<int, Dictionary<int, int>> result;
			// A null token returns null at once without touching the database; a database failure
			// is logged and also yields null.
			if (verifiedUserToken != null)
			{
				try
				{
					result = DAL.MonthsWithPhotos (storageAccessProvider.LocalInstanceId, verifiedUserToken);
				}
				catch (Exception ex)
				{
					Logging.LogError ("GetMonthsWithPhotos failed: " + ex);
					result = null;
				}
			}
			else
			{
				return null;
			}

			return result;
		}
		public string GetPhotoRealpath(VerifiedAuthenticationToken verifiedUserToken, string photoID)
		{
			Logging.LogError("GetPhotoRealpath is not supported on mobile devices");
			return null;
		}
		public TLAPIResponseFolderFileNode GetPhotosByMonth(VerifiedAuthenticationToken verifiedUserToken, Guid targetInstanceID, int year, int month, int startIndex, int count, Guid shareId, StorageAccessProvider storageAccessProvider)
		{
			PhotoLibrary ae;
			try
			{
				ae = new PhotoLibrary(verifiedUserToken);
			}
			catch (UnauthorizedAccessException)
			{
				return new TLAPIResponseFolderFileNode(TLAPIResult.UserDidNotAuthenticate, "The request token was not valid.");
			}

			// Only the constructor is guarded, so exceptions from PhotosByMonth itself reach the
			// caller.
			return ae.PhotosByMonth(year, month, startIndex, count, shareId, storageAccessProvider);
		}
		public TLAPIResponseFolderFileNode GetPhotosPrecedingFollowing (VerifiedAuthenticationToken verifiedUserToken, string nodePath, int numBefore, int numAfter, bool isAlbumView, StorageAccessProvider storageAccessProvider)
		{
			// Album navigation is rejected before the token is checked, so an invalid token gets
			// NotSupportedOnPlatform here, not UserDidNotAuthenticate.
			if (isAlbumView) return new TLAPIResponseFolderFileNode(TLAPIResult.NotSupportedOnPlatform, "Albums currently not supported on mobile");

			PhotoLibrary ae;
			try
			{
				ae = new PhotoLibrary(verifiedUserToken);
			}
			catch (UnauthorizedAccessException)
			{
				return new TLAPIResponseFolderFileNode(TLAPIResult.UserDidNotAuthenticate, "The request token was not valid.");
			}
			return ae.PhotosPrecedingFollowing(storageAccessProvider, nodePath, numBefore, numAfter);
		}
		public DeviceSetting GetIndexerSetting()
		{
			// not used on mobile
			return DeviceSetting.ClearlyCamera;
		}
		public bool SetIndexerSetting(DeviceSetting setting, Guid localInstanceId)
		{
			return false;
		}
		public TLAPIResponse ErasePhotoIndexerData()
		{
			// Returns a folder-node response through the base TLAPIResponse return type.
			return new TLAPIResponseFolderFileNode(TLAPIResult.NotSupportedOnPlatform, "Mobile not supported");
		}
		/// <summary>
		/// Always reports true on this platform.
		/// </summary>
		public bool IndexCreated()
		{
			return true;
		}
	}
}
