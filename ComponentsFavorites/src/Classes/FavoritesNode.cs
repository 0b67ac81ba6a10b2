/*
 * Presents a user's favorites as a virtual folder in storage listings. The constructor fills in
 * the folder metadata and uses the number of favorites on the local instance as its size.
 * GetChildren hands the listing to Component_Favorites.GetFavorites, which resolves each stored
 * path to a real node. Content operations are refused. Reading, scaling and sharing throw
 * InvalidOperationException, while delete, overwrite, rename and create-directory return error
 * responses instead.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using BaseServer.Core.DAL;
using BaseServer.Core.SAL;
using BaseServer.Core.SAL.Operations;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.Properties;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;

namespace Components.Favorites.Classes
{
	internal class FavoritesNode : StorageNode
	{
		DataAccess_Favorites FavortiesDAL;
		Component_Favorites favoritesComponent;

		internal FavoritesNode(string nodePath, VerifiedAuthenticationToken authToken,
			                 DataAccess_Favorites favoritesDataAccess, StorageAccessProvider storageAccessProvider,
			                 Component_Favorites favoritesComponent) : base(nodePath, authToken, storageAccessProvider)
		{
			this.favoritesComponent = favoritesComponent;
			this.FavortiesDAL = favoritesDataAccess;

			this.IsDirectory = true;
			this.ImagePreview = false;
			this.Type = FolderFileNode.FolderFileNodeType.Favorites;
			this.DocTypeName = TranslationGetter.Get("Favorites", authToken.UserLanguage);

			// FileSize holds a count of favorites, not bytes, and filling it queries the database
			// each time a node is built. The count can include favorites whose targets no longer
			// exist, because stale entries are removed only when GetFavorites runs.
			this.FileSize = FavortiesDAL.GetFavoritesForUser(RequestAuthToken.UserID, storageAccessProvider.LocalInstanceId).Count;
			this.Title = TranslationGetter.Get("Favorites", authToken.UserLanguage);
			// This is the same permission set that GetFavorites gives to favorites not reached
			// through a share.
			this.Permissions = StorageAccessPermissions.WriteContents | StorageAccessPermissions.ReadAccess | StorageAccessPermissions.WriteAccess;
			this.HasSubFolders = true;
		}

		/// <summary>
		/// The children are built fresh on each call, and building them can delete stored favorites
		/// whose targets have disappeared.
		/// </summary>
		public override TLAPIResponseFolderFileNode GetChildren()
		{
			return favoritesComponent.GetFavorites (RequestAuthToken,storageAccessProvider);
		}

		/// <summary>
		/// Nothing stands behind this folder, so members that must return a stream throw instead of
		/// returning an error response.
		/// </summary>
		public override Stream ScaledImage(int width, int height, bool keepAspectRatio, bool useDiskCache)
		{
			throw new InvalidOperationException();
		}

		public override Stream ReadFile()
		{
			throw new InvalidOperationException();
		}

		public override TLAPIResponse Delete(bool moveToRecycleBin)
		{
			return new TLAPIResponse(SharedClasses.Defines.TLAPIResult.BadRequest, "Cannot delete virtual folder <{0}>.", this.Id);
		}

		/// <summary>
		/// Existence does not depend on storage state, because the node is virtual.
		/// </summary>
		public override bool Exists
		{
			get
			{
				return true;
			}
		}

		public override TLAPIResponseCreateShares CreateShare(string[] shareReceiverEmails, StorageAccessPermissions access)
		{
			throw new InvalidOperationException();
		}

		public override TLAPIResponse SetFileContents(Stream fileContents, DateTime mtime, SALMoveCopyState fileOperationState)
		{
			return new TLAPIResponse(SharedClasses.Defines.TLAPIResult.BadRequest, "Cannot replace favorites node.");
		}

		public override TLAPIResponseBool CreateDirectory()
		{
			return new TLAPIResponseBool(SharedClasses.Defines.TLAPIResult.Forbidden, false, "Cannot create directory on favorites node!");
		}

		public override TLAPIResponseBool Rename(string newName)
		{
			return new TLAPIResponseBool(SharedClasses.Defines.TLAPIResult.BadRequest, false, "Cannot rename favorites node!");
		}
	}
}
