/*
 * Turns a rectangular room into a random maze. Pillars go on every even interior coordinate, and
 * cells between pillars become walls at even odds. Each new wall is reverted when ExitsTouch then
 * returns false, and FillUnconnectedTilespaces walls off the rest.
 */
using System.Collections.Generic;
using System.Linq;
using IxreDor.Models.Characters;
using IxreDor.Models.Common;
using IxreDor.Models.Tiles;

namespace IxreDor.Models.Rooms.Builders
{
	public class MazeRoomBuilder : RectangleRoomBuilder
	{
		public override Room CreateRandom(TileSet a_tileset, RoomConstraint a_constraint)
		{
			var room = base.CreateRandom(a_tileset, a_constraint);

			var wallTiles = a_tileset.CreateTileSet(TileType.Wall);
			var floorTiles = a_tileset.CreateTileSet(TileType.Floor);

			for (var y = 2; y < room.Height - 2; y += 2)
				for (var x = 2; x < room.Width - 2; x += 2)
					this.SetTile(room, x, y, wallTiles);

			for (var y = 1; y < room.Height - 1; y++)
			{
				var offset = 1;
				if (y % 2 == 1)
					offset = 2;

				// Odd rows start at x=2 and even rows at x=1, so for Width 7 the candidates are
				// x=2,4 and x=1,3,5: the gaps between pillars.
				for (var x = offset; x < room.Width - offset; x += 2)
				{
					var oldTile = room.GetTile(x, y);

					if (Randomizer.Current.Next(0, 2) == 1)
						this.SetTile(room, x, y, wallTiles);

					if (!this.ExitsTouch(room, a_constraint, true))
						this.SetTile(room, x, y, oldTile);
				}
			}

			this.FillUnconnectedTilespaces(room, wallTiles);

			return room;
		}

		protected override IEnumerable<Tilespace> GetImportantTiles(Room a_room, RoomConstraint a_constraint)
		{
			var tiles = new List<Tilespace>();
			tiles.AddRange(this.GetFreeCornerTiles(a_room));

			return tiles.AsEnumerable();
		}
	}
}
