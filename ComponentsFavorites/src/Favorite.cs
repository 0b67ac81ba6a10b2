/*
 * Holds one stored favorite: the node path as ID, plus the owning user's id.
 */
using System;

namespace Components.Favorites
{
	internal class Favorite
	{
		public Favorite()
		{

		}
		public String ID { get; set; }
		public Guid UserID { get; set; }
	}
}
