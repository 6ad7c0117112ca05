/*
 * Base for searches that look outward from a centre point for the first visible tilespace in a
 * room that passes a subclass's test. Search first lets the subclass reject the whole room through
 * QuickSearchRoom, which accepts by default. Otherwise it runs the shadow caster with this object
 * as the target, and SetInFieldOfView tests each visible in-room tilespace with SearchTilespace.
 */
using System;
using SilverlightShadowCasting;
using IxreDor.Models.Tiles;
using SupplamentalCL.Silverlight.Interfaces;

namespace IxreDor.Models.Rooms
{
	public abstract class RoomSearcher : IShadowCasterTarget
	{
		//--------------------------------------------------
		#region << Initialization >>

		public RoomSearcher(Room a_room)
		{
			if (a_room == null) throw new ArgumentNullException("a_room");
			_room = a_room;
		}

		#endregion

		//--------------------------------------------------
		#region << Actions >>

		public Tilespace Search(IROPositional a_center, int a_nRadius)
		{
			if (!QuickSearchRoom(_room)) return null;
			return ShadowCaster.SearchFieldOfView<Tilespace>(this, a_center, a_nRadius);
		}

		protected abstract bool SearchTilespace(Tilespace a_tilespace);

		protected virtual bool QuickSearchRoom(Room a_room)
		{
			return true;
		}

		#endregion

		//--------------------------------------------------
		#region << Fields >>

		private readonly Room _room = null;

		#endregion

		#region << IShadowCasterTarget Members >>

		void IShadowCasterTarget.Reset()
		{
		}
		void IShadowCasterTarget.SetInFieldOfView(int a_nX, int a_nY)
		{
			Tilespace field = _room.GetTilespace(a_nX, a_nY);
			if (field == null) return;

			// A match is reported by throwing ShadoCasterStopException carrying the tilespace,
			// rather than by a return value.
			if (SearchTilespace(field)) throw new ShadoCasterStopException(field);
		}
		bool IShadowCasterTarget.GetIsOpaque(int a_nX, int a_nY)
		{
			Tile tile = _room.GetTile(a_nX, a_nY);
			// Cells with no tile count as transparent.
			return tile == null ? false : tile.IsOpaque;
		}

		#endregion

	}
}
