using System.Security.Principal;
using SharedClasses;
using SharedClasses.Database;
using SharedClasses.DataAccess;
using BaseServer.Core;
using BaseServer.Core.DAL;

namespace Components.Favorites
{
	/// <summary>
	/// Data access system for starting up and accessing the databases.
	/// </summary>
	internal static class DataAccessSystem
	{
		#region System Variables

		/// <summary>
		/// Gets or sets the DB.
		/// </summary>
		/// <value>The DB.</value>
		public static IDB DBFavorites {
			get;
			set;
		}

		#endregion

		/// <summary>
		/// Initializes the database.
		/// </summary>
		/// <returns><c>true</c>, if database was initialized, <c>false</c> otherwise.</returns>
		/// <param name="favoritesDB">Favorites DB.</param>
		public static bool InitializeFavoritesDB (IDB favoritesDB)
		{
			DBFavorites = favoritesDB;
			DBFavorites.Execute (@"CREATE TABLE IF NOT EXISTS [Favorites] (
								[ID] text NOT NULL,
								[UserID] text NOT NULL,
								[FolderType] integer,   
								[Title] text
								)");

			DBFavorites.Execute (@"CREATE TABLE IF NOT EXISTS [FavoritesCreated] (
								[UserID] varchar(60) NULL,
								PRIMARY KEY (UserID)
								);");
			return true;
		}
	}
}
