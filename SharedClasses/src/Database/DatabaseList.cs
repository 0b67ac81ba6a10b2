/*
 * Chooses which database a component's link function returns; paired names share one value.
 */
namespace SharedClasses.Database
{
	public enum DatabaseList
	{
		DatabaseRaldelixCore = 0,
		SQLite = DatabaseRaldelixCore,
		DatabaseFavorites = 1,
		Favorites = DatabaseFavorites
	}
}
