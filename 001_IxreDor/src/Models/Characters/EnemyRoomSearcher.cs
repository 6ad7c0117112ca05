/*
 * Looks through a room for a tilespace that holds a character hostile to one searching character.
 * The base search first asks QuickSearchRoom, which turns down the whole room unless some enemy in
 * it is nearer than the searcher's view distance. Only after that does the field-of-view scan call
 * SearchTilespace on each visible tilespace.
 */
using System.Linq;
using IxreDor.Models.Rooms;
using SupplamentalCL.Silverlight.Interfaces;

namespace IxreDor.Models.Characters
{
	public class EnemyRoomSearcher : RoomSearcher
	{
		//--------------------------------------------------
		#region << Initialization >>

		public EnemyRoomSearcher(Room a_room, Character a_searchingCharacter) : base(a_room)
		{
			_searchingCharacter = a_searchingCharacter;
		}

		#endregion

		//--------------------------------------------------
		#region << Actions >>

		protected override bool SearchTilespace(Tilespace a_tilespace)
		{
			foreach (Character character in a_tilespace.Characters)
			{
				// Stops at the first enemy, since one is enough for the tilespace to count.
				if (character.IsEnemy(_searchingCharacter)) return true;
			}

			return false;
		}

		protected override bool QuickSearchRoom(Room a_room)
		{
			var characters = from character in a_room.Characters
			                 where character.IsEnemy(_searchingCharacter) &&
			                 PositionalEx.GetDistance(character, _searchingCharacter) < _searchingCharacter.ViewDistance
			                 select character;
			return characters.Any();
		}

		#endregion

		//--------------------------------------------------
		#region << Fields >>

		private readonly Character _searchingCharacter = null;

		#endregion

	}
}
