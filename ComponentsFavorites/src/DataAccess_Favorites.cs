/*
 * Reads and writes the Favorites and FavoritesCreated tables through the IDB passed in. User ids
 * are always written in GUID "N" form, which is 32 hex digits with no hyphens. Favorites are keyed
 * by node path and user. GetFavoritesForUser keeps only paths whose first segment matches the
 * local instance id, so paths from other instances are left out. FavoritesCreated holds one marker
 * row per user.
 */
using System;
using System.Data;
using SharedClasses;
using SharedClasses.DataAccess;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using SharedClasses.Database;
using SharedClasses.Helper;
using System.Collections.Generic;
using Components.Favorites;
namespace Components.Favorites
{
	/// <summary>
	/// Favorite operations used to read from or write to the database.
	/// </summary>
	internal class DataAccess_Favorites
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DataAccess_Favorites"/> class.
		/// </summary>
		public DataAccess_Favorites (IDB favoritesDB)
		{
			this.DB = favoritesDB;
		}

		/// <summary>
		/// Gets or sets the DB.
		/// </summary>
		/// <value>The DB.</value>
		IDB DB { 
			get;
			set;
		}

		public List<Favorite> GetFavoritesForUser (Guid userId, Guid localInstanceId)
		{
			// Rows inserted by CreateFavorite all carry the title "obsolete", so this ordering
			// does not order them. GetFavorites sorts the nodes itself.
			IDbCommand dbCommand = DB.CreateCommand (@"SELECT Favorites.ID, Favorites.UserID 
							FROM Favorites
							WHERE Favorites.UserID = @userid
							ORDER BY Title ASC");
			DB.AddParam (dbCommand, "@userid", userId.ToString ("N"));

			List<Favorite> favoritesList = new List<Favorite> ();
			DataTable dt = DB.Query (dbCommand);
			foreach (DataRow row in dt.Rows)
			{
				Favorite dbFavorite = new Favorite ();
                dbFavorite.ID = row["ID"].ToString();
                
				// The stored "N" text is parsed back into a Guid, and a malformed value throws
				// FormatException.
				dbFavorite.UserID = new Guid (row["UserID"].ToString ());
                PathHelper pathHelper = new PathHelper(dbFavorite.ID);
                string instanceFromPath = pathHelper.FirstSegment();
                // For example, with local instance I, the stored path "I/docs/a.txt" is kept and
                // "J/docs/a.txt" is skipped.
                if (localInstanceId.ToString("N") != instanceFromPath)
                    continue;
				favoritesList.Add (dbFavorite);
			}

			return favoritesList;
		}

		public bool CreateFavorite (string nodePath, Guid userId)
		{
			// FolderType and Title are written as fixed values, and no query in this class selects
			// them back.
			int folderType = 0;
			string title = "obsolete";

			var selectCommand = DB.CreateCommand (@"SELECT Favorites.ID
							FROM Favorites
							WHERE Favorites.UserID = @userid AND Favorites.ID = @ID;");
			DB.AddParam (selectCommand, "@UserID", userId.ToString("N"));
			DB.AddParam (selectCommand, "@ID", nodePath);
			var nodePathReturn = DB.ExecuteScalar (selectCommand);
			// Any returned row means the path is already a favorite for this user, so nothing is
			// inserted.
			if (nodePathReturn != null)
			{
				return false;
			}

			var insertCommand = DB.CreateCommand (@"INSERT INTO Favorites (ID, UserID, FolderType, Title)
					 VALUES (@id, @UserID, @FolderType, @Title);");
			DB.AddParam (insertCommand, "@id", nodePath);
			DB.AddParam (insertCommand, "@UserID", userId.ToString("N"));
			DB.AddParam (insertCommand, "@FolderType", folderType);
			DB.AddParam (insertCommand, "@Title", title);
			// Returns true only when the insert affected exactly one row.
			return DB.Execute (insertCommand) == 1;
		}

		/// <summary>
		/// Remove the specified path from the favorites for the user with the ID.
		/// </summary>
		/// <param name="favoriteID">Favorite Path.</param>
		/// <param name="userId">User ID.</param>
		public bool RemoveFavorite (string favoriteID, Guid userId)
		{
			var deleteCommand = DB.CreateCommand ("DELETE FROM Favorites WHERE ID=@ID AND UserID=@UserID");
			DB.AddParam (deleteCommand, "@ID", favoriteID);
			DB.AddParam (deleteCommand, "@UserID", userId.ToString("N"));

			// The delete matches both path and user, so another user's favorite with the same path
			// is untouched. If duplicate rows exist, they are all deleted but the result is false.
			return DB.Execute (deleteCommand) == 1;
		}

		public bool FavoritesGenerated (Guid userId)
		{
			var deleteCommand = DB.CreateCommand ("SELECT * FROM FavoritesCreated WHERE UserID=@UserID");
			DB.AddParam (deleteCommand, "@UserID", userId.ToString("N"));
			var result = DB.ExecuteScalar (deleteCommand);
			if (result != null)
			{
				return true;
			}

			return false;
		}

		public void SetFavoritesGenerated (Guid userId)
		{
			var insertCommand = DB.CreateCommand (@"INSERT INTO FavoritesCreated (UserID)
							 VALUES (@UserID);");
			DB.AddParam (insertCommand, "@UserID", userId.ToString("N"));
			// The affected-row count is not checked. UserID is the primary key of
			// FavoritesCreated, which is why CreateInitialFavorites checks FavoritesGenerated
			// before calling this.
			DB.Execute (insertCommand);
		}
	}
}
