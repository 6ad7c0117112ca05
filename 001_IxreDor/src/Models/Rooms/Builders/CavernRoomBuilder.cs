/*
 * Carves a cave-like room out of the base builder's walled rectangle by turning interior tiles
 * into wall, with tiles near the centre favoured when picking. A new wall is kept only while every
 * edge opening, stair and tile inside the stored opening rectangles stays mutually reachable and
 * at least half the interior count stays reachable; otherwise the old tile goes back.
 * InitializeConstraint must run first, because it stores the "Openings" list that
 * GetImportantTiles reads. Passable tiles that no edge opening reaches are then filled from the
 * wall set.
 */
using System; 
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IxreDor.Models.Common;
using IxreDor.Models.Tiles;
using SupplamentalCL.Silverlight.Primitives;
using SupplamentalCL.Silverlight.Linq;

namespace IxreDor.Models.Rooms.Builders
{
	public class CavernRoomBuilder : RectangleRoomBuilder
	{
		public override Room CreateRandom(
			TileSet a_tileset,
			RoomConstraint a_constraint)
		{
			Room qRoom = base.CreateRandom(a_tileset, a_constraint);

			double dHalfRoomWidth = qRoom.Width / 2.0;
			double dHalfRoomHeight = qRoom.Height / 2.0;
			double dHalfRoomDiagonal = Math.Sqrt((dHalfRoomWidth * dHalfRoomWidth) + (dHalfRoomHeight * dHalfRoomHeight));
			TileSet qWalls = a_tileset.CreateTileSet(TileType.Wall);
			TileSet qFloors = a_tileset.CreateTileSet(TileType.Floor);

			// The weight is the half diagonal minus the distance from the centre. In a 10 by 10
			// room, a tile at (5,5) weighs about 7.07 and one at (1,1) about 1.41.
			Func<Tilespace, double> weightFunc = (i) =>
			{
				double dWidth = dHalfRoomWidth - i.PositionX;
				double dHeight = dHalfRoomHeight - i.PositionY;
				double dDistance = Math.Sqrt((dWidth * dWidth) + (dHeight * dHeight));
				return dHalfRoomDiagonal - dDistance;
			};

			var qInterior = GetInteriorTilespaces(qRoom).ToList();
			// This is both the number of attempts and the minimum reachable total. A 10 by 10 room
			// has 64 interior tiles, which gives 32.
			int nTargetWallCount = qInterior.Count / 2;
			var qOpenings = GetImportantTiles(qRoom, a_constraint);

			for (int i = 0; i < nTargetWallCount; i++)
			{
				Tilespace qTilespace = qInterior.PickWeighted(weightFunc, Randomizer.Current);
				qInterior.Remove(qTilespace);

				if (qTilespace == null || qInterior.Contains(qTilespace))
					continue;

				Tile qOldTile = qRoom.GetTile(qTilespace.PositionX, qTilespace.PositionY);
				SetTile(qRoom, qTilespace, qWalls);
				int nTilesNearExits = CountTilesNearExits(qRoom, a_constraint);

				// A blocking tile inside an opening rectangle can never be marked by the flood, so
				// such a wall is always undone.
				if (!ExitsTouch(qRoom, a_constraint, false) ||
					nTilesNearExits < nTargetWallCount)
					SetTile(qRoom, qTilespace, qOldTile);
			}

			FillUnconnectedTilespaces(qRoom, qWalls);

			return qRoom;
		}

		protected override IEnumerable<Tilespace> GetImportantTiles(Room a_room, RoomConstraint a_constraint)
		{
			IEnumerable<Tilespace> qTilespaces = base.GetImportantTiles(a_room, a_constraint);
			var qOpenings = a_constraint.Data.GetValue<List<Rectangle>>("Openings");

			foreach (Rectangle qRectangle in qOpenings)
				qTilespaces = qTilespaces.Union(GetOpeningTilespaces(a_room, qRectangle));

			return qTilespaces;
		}

		protected IEnumerable<Tilespace> GetOpeningTilespaces(
			Room a_room,
			Rectangle a_rectangle)
		{
			return a_room.AllTilespaces.Where(tilespace =>
				tilespace.PositionX >= a_rectangle.Left &&
				tilespace.PositionX <= a_rectangle.Right &&
				tilespace.PositionY >= a_rectangle.Top &&
				tilespace.PositionY <= a_rectangle.Bottom);
		}

		public override void InitializeConstraint(RoomConstraint a_constraint)
		{
			Randomizer qRand = Randomizer.Current;
			a_constraint.RoomWidth = qRand.Next(10, 20);
			a_constraint.RoomHeight = qRand.Next(10, 20);
			double dAverage = (a_constraint.RoomWidth + a_constraint.RoomHeight) / 2.0;
			// Width 12 and height 16 average 14, and 14/5 truncates to 2, so Next(1, 2) allows
			// exactly one opening.
			int nCount = qRand.Next(1, (int)(dAverage / 5));
			var qOpenings = new List<Rectangle>();

			foreach (int i in nCount.AsForEach())
			{
				// The division is done on integers before Math.Ceiling. Width 14 gives a bound of
				// 4, and hence an opening 3 wide.
				int nWidth = qRand.Next(3, (int)Math.Ceiling((double)(a_constraint.RoomWidth / 3)));
				int nHeight = qRand.Next(3, (int)Math.Ceiling((double)(a_constraint.RoomHeight / 3)));
				int nLeft = qRand.Next(1, a_constraint.RoomWidth - nWidth - 1);
				int nTop = qRand.Next(1, a_constraint.RoomHeight - nHeight - 1);
				var qRect = new Rectangle(nLeft, nTop, nWidth, nHeight);
				qOpenings.Add(qRect);
			}

			a_constraint.Data.SetValue("Openings", qOpenings);
		}

		public CavernRoomBuilder()
		{ 

		}
	}
}
