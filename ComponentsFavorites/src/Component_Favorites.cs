/*
 * Manages per-user favorites, which are stored node paths that can be listed as a virtual folder,
 * added and removed. StartComponent must run first, because it creates the DataAccess_Favorites
 * object and the tables, and every other method here dereferences that object. GetFavorites turns
 * each stored path into a storage node and rewrites paths into share form for certain remote users
 * who are not the instance owner. AddFavorite reverses that rewrite, so paths are always stored as
 * the instance id followed by the real path. Results come back with directories first, then sorted
 * by a title stripped of most symbols.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using BaseServer.Core.Components;
using BaseServer.Core.DAL;
using BaseServer.Core.Helper;
using BaseServer.Core.SAL;
using BaseServer.Core.SAL.Extensions;
using BaseServer.Core.Services;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using SharedClasses;
using SharedClasses.Chunks;
using SharedClasses.Components;
using SharedClasses.Database;
using SharedClasses.DataAccess;
using SharedClasses.Defines;
using SharedClasses.Helper;
using SharedClasses.RestTransportObjects.APIv1.Api;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Components.Favorites.Classes;

namespace Components.Favorites
{
	public class Component_Favorites : IFavorites, IComponent
	{
		DataAccess_Favorites FavoritesDAL;

		public Component_Favorites ()
		{
		}

		#region IComponent implementation

		public void StartComponent (Func<SharedClasses.Database.DatabaseList, SharedClasses.Database.IDB> getDatabaseLinkMethod)
		{
			// The DAL and the table setup each call the supplied delegate for the Favorites
			// database.
			this.FavoritesDAL = new DataAccess_Favorites (getDatabaseLinkMethod.Invoke(DatabaseList.Favorites));
            DataAccessSystem.InitializeFavoritesDB(getDatabaseLinkMethod.Invoke(DatabaseList.Favorites));
		}

		public void StopComponent ()
		{
			
		}

		#endregion

		#region IFavorites implementation

		public StorageNode GetFavoritesNode (string nodePath, VerifiedAuthenticationToken authToken,
			StorageAccessProvider storageAccessProvider)
		{
			// The node keeps a reference back to this component so that its GetChildren can call
			// GetFavorites.
			return new FavoritesNode (nodePath, authToken, this.FavoritesDAL, storageAccessProvider, this);
		}

		/// <summary>
		/// Remove any special characters from the passed string.
		/// </summary>
		/// <returns>A copy of the string without any special characters.</returns>
		/// <param name="source">Source string.</param>
		private static string RemoveSpecialCharacters(string source)
		{
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < source.Length; i++)
			{
				// Keeps letters, digits, whitespace, underscore and dot, so "my-file (2).txt"
				// becomes "myfile 2.txt".
				if (Char.IsLetterOrDigit (source [i]) || Char.IsWhiteSpace (source [i]) || source [i] == '_' || source [i] == '.')
				{
					sb.Append (source [i]);
				}
			}

			return sb.ToString ();
		}

		/// <summary>
		/// Comparison for List.Sort. Any directory comes before any file. Within each group, titles
		/// are lowercased, passed through RemoveSpecialCharacters and compared ordinally, so
		/// "My-File" and "myfile" compare equal and their relative order is not fixed.
		/// </summary>
		private static int SortFavorites(FolderFileNode a, FolderFileNode b)
		{
			if (a.IsDirectory && !b.IsDirectory)
			{
				return -1;
			}
			else if (!a.IsDirectory && b.IsDirectory)
			{
				return 1;
			}

			var sanitizedA = RemoveSpecialCharacters (a.Title.ToLower());
			var sanitizedB = RemoveSpecialCharacters (b.Title.ToLower());

			return string.Compare(sanitizedA, sanitizedB, StringComparison.Ordinal);
		}

		public TLAPIResponseFolderFileNode GetFavorites (VerifiedAuthenticationToken verifiedUserToken, StorageAccessProvider storageAccessProvider)
		{
			List<FolderFileNode> returnValue = new List<FolderFileNode>();

			var favoritesForUser = FavoritesDAL.GetFavoritesForUser (verifiedUserToken.UserID, storageAccessProvider.LocalInstanceId);
            Collection<Share> shares = null;
            bool sharesExists = false;
            // Share mapping applies only to remote access by someone other than the instance
            // owner. Local access and the owner use the stored paths unchanged.
            if (!verifiedUserToken.IsLocalAccess && verifiedUserToken.UserID != BaseServer.Core.DAL.DataAccessSystem.GetInstanceOwner(storageAccessProvider.LocalInstanceId))
            {
                using (var dataAccess = new DataAccess(storageAccessProvider.LocalInstanceId, verifiedUserToken))
                {
                    
                    // Shares are loaded, and paths are rewritten below, only when
                    // InstanceShareExists returns false.
                    if (!dataAccess.InstanceShareExists())
                    {
                        sharesExists = true;
                        shares = dataAccess.GetSharesForUser();
                    }
                }
            }

			foreach (var favorite in favoritesForUser)
			{
				try
				{
                    string favoritesPath = favorite.ID;
                    // These are the default permissions for a favorite that is not mapped through
                    // a share.
                    StorageAccessPermissions storageAccessPermission = StorageAccessPermissions.WriteContents | StorageAccessPermissions.ReadAccess | StorageAccessPermissions.WriteAccess;

                    /// Check if we are on a sharing account - change path information accordingly.
                    if (sharesExists)
                    {
                        bool shareFound = false;
                        foreach (var share in shares)
                        {
                            string shareFavoritesPath = string.Empty;
                            // normal share
                            if (share.Type == FolderFileNode.FolderFileNodeType.Share)
                            {
                                shareFavoritesPath = share.RootPath;
                            }
                            else
                            {
                                shareFavoritesPath = storageAccessProvider.LocalInstanceId.ToString("N") + '/' + share.RootPath;
                            }

                            if (favoritesPath.Contains(shareFavoritesPath))
                            {
                                favoritesPath = storageAccessProvider.LocalInstanceId.ToString("N") + '/' + share.ID.ToString("N") + favoritesPath.Substring(shareFavoritesPath.Length);
                                storageAccessPermission = share.Permissions;
                                shareFound = true;
                                break;
                            }
                        }

                        // Favorites that fall outside all of this user's shares are left out of
                        // the listing but stay in the database.
                        if (!shareFound)//bad parameters - just continue with the next favorite
                        {
                            continue;
                        }
                    }

					var node = storageAccessProvider.GetStorageAccess (favoritesPath, verifiedUserToken);
					// A missing target deletes the stored favorite using its original stored ID,
					// not the rewritten path.
					if (node != null && node.Exists)
					{
                        // Permissions are set before conversion so that the returned node carries
                        // either the share's permissions or the defaults.
                        node.Permissions = storageAccessPermission;
						var folderNode = node.ToFolderFileNode ();
						folderNode.AddProperty (FolderFileNode.FolderFileProperty.F_ISFAVORITE, "true");
						returnValue.Add (folderNode);
					}
					else
					{
						FavoritesDAL.RemoveFavorite (favorite.ID, favorite.UserID);
					}
				}
				catch (Exception e)
				{
					// A failure on one favorite is logged, the remaining favorites are still
					// processed, and the failing favorite stays stored.
					Logging.LogWarning ("Unable to add favorite <{0}>: {1}.", new object[] {favorite.ID, e});
				}
			}

			returnValue.Sort (SortFavorites);
			return new TLAPIResponseFolderFileNode (SharedClasses.Defines.TLAPIResult.Success, returnValue);
		}

		public TLAPIResponse RemoveFavorite (string nodePath, VerifiedAuthenticationToken verifiedUserToken, Guid targetInstanceID)
		{
			// Success is returned only when exactly one row was deleted. A missing favorite, or
			// duplicates removed together, gives NotFound.
			if (FavoritesDAL.RemoveFavorite (nodePath, verifiedUserToken.UserID))
			{
				return new TLAPIResponse (SharedClasses.Defines.TLAPIResult.Success);
			}
			else
			{
				return new TLAPIResponse (SharedClasses.Defines.TLAPIResult.NotFound, nodePath);
			}
		}

		public TLAPIResponse AddFavorite (string nodePath, VerifiedAuthenticationToken verifiedUserToken, Guid targetInstanceID)
		{
			try
			{
				string[] pathParts = nodePath.Split ('/');
				// A path needs at least two segments, so "I" alone is rejected but "I/x" passes.
				if (pathParts.Length < 2)
					return new TLAPIResponse(SharedClasses.Defines.TLAPIResult.BadRequest, "Invalid path, unable to create favorite '" + nodePath + "'");

                string firstnodeInpath = pathParts[1];
                Guid shareID;
                Guid LocalInstance;
                // If both leading segments parse as GUIDs, the path is in share form, the same
                // form GetFavorites produces. It is converted back to the instance id, then the
                // share's RootPath, then the remaining segments. With RootPath "docs",
                // "I/S/sub/a.txt" is stored as "I/docs/sub/a.txt".
                if(Guid.TryParse(firstnodeInpath, out shareID) && Guid.TryParse(pathParts[0], out LocalInstance))
                {
                   
                    using(DataAccess dataAccess = new DataAccess(LocalInstance, verifiedUserToken))
                    {
                        Share sharerequested = dataAccess.GetShare(shareID);
                        nodePath = string.Empty;
                        nodePath += pathParts[0] + '/';
                        nodePath += sharerequested.RootPath;
                        for (int i = 2; i < pathParts.Length; i++)
                        {
                            nodePath += '/' + pathParts[i];
                        }
                        pathParts = nodePath.Split('/');
                    }
                }

				// A false result means the same path is already stored for this user, and it is
				// reported with result None rather than as an error.
				if (FavoritesDAL.CreateFavorite (nodePath, verifiedUserToken.UserID))
				{
					return new TLAPIResponse (SharedClasses.Defines.TLAPIResult.Success);
				}
				else
				{
					return new TLAPIResponse (SharedClasses.Defines.TLAPIResult.None, "Favorite already exists.");
				}
			}
			catch (InvalidOperationException e)
			{
				// Only InvalidOperationException becomes BadRequest; other exceptions propagate to
				// the caller.
				return new TLAPIResponse(SharedClasses.Defines.TLAPIResult.BadRequest, "Invalid path, unable to create favorite: " + e.Message);
			}
		}

		public void CreateInitialFavorites (VerifiedAuthenticationToken verifiedUserToken)
		{
			// Once the FavoritesCreated marker exists for the user, this returns immediately. No
			// favorites are added here; only the marker is written.
			if (FavoritesDAL.FavoritesGenerated (verifiedUserToken.UserID))
			{
				return;
			}

			FavoritesDAL.SetFavoritesGenerated (verifiedUserToken.UserID);
		}

		#endregion
	}
}
