/*
 * Builds plain rectangular rooms: an outer wall ring filled with floor, with floor gaps cut into
 * each open boundary. InitializeConstraint sets the size, either from the fixed values passed to
 * the constructor or as random odd numbers. OpenBoundary sets each boundary's gap pattern and
 * offset before CreateRandom draws the gaps.
 */
using System; 
using System.Linq;
using IxreDor.Models.Common;
using IxreDor.Models.Tiles;
using SupplamentalCL.Silverlight.Primitives;

namespace IxreDor.Models.Rooms.Builders
{
	public class RectangleRoomBuilder : RoomBuilder
	{
		private int? _staticWidth = null;
		private int? _staticHeight = null;

		public RectangleRoomBuilder()
		{}

		public RectangleRoomBuilder(int a_staticWidth, int a_staticHeight)
		{
			_staticWidth = a_staticWidth;
			_staticHeight = a_staticHeight;
		}

		public override Room CreateRandom(
			TileSet a_tileset,
			RoomConstraint a_constraint)
		{
			Room qRoom = base.CreateRandom(a_tileset, a_constraint);
			TileSet qWalls = a_tileset.CreateTileSet(TileType.Wall);
			TileSet qFloors = a_tileset.CreateTileSet(TileType.Floor);
			
			// Stairs placed by the base builder survive this painting because SetTile skips map
			// exits.
			DrawRect(qRoom, new Rectangle(0, 0, qRoom.Width, qRoom.Height), qWalls);
			FillRect(qRoom, new Rectangle(0, 0, qRoom.Width, qRoom.Height), qFloors, false);

			if (a_constraint.NorthBoundary.IsOpen)
				DrawOpening(qRoom, a_constraint.NorthBoundary, qFloors);

			if (a_constraint.SouthBoundary.IsOpen)
				DrawOpening(qRoom, a_constraint.SouthBoundary, qFloors);

			if (a_constraint.EastBoundary.IsOpen)
				DrawOpening(qRoom, a_constraint.EastBoundary, qFloors);

			if (a_constraint.WestBoundary.IsOpen)
				DrawOpening(qRoom, a_constraint.WestBoundary, qFloors);

			return qRoom;
		}

		public override void OpenBoundary(RoomBoundary a_roomBoundary)
		{
			var qRand = Randomizer.Current;
			RoomBoundary qAdjacent = a_roomBoundary.Adjacent;

			int nOpeningWidth = 0;
			
			if (qAdjacent != null && qAdjacent.IsOpen)
			{
				// Copying the neighbour's pattern keeps the gaps on both sides aligned. The width
				// is the count of open entries.
				qAdjacent.Blocking.CopyTo(a_roomBoundary.Blocking, 0);
				nOpeningWidth = (from b in a_roomBoundary.Blocking where !b select b).Count();
			}
			else
			{
				bool[] abBlocking = a_roomBoundary.Blocking;
				nOpeningWidth = qRand.Next(1, 3) * 2;

				// An odd boundary length gets an odd width (1 or 3) so the gap centres exactly.
				// For example, length 9 with width 3 gives start (int)(4.5 - 1.5) = 3, which
				// clears entries 3 to 5.
				if (abBlocking.Length % 2 == 1)
					nOpeningWidth--;
				
				int nCenterStart = (int)(abBlocking.Length / 2.0 - nOpeningWidth / 2.0);

				int nCenterEnd = nCenterStart + nOpeningWidth;

				for (int i = nCenterStart; i < nCenterEnd; i++)
					abBlocking[i] = false;
			}

			int nMaxOffset = 0;
			
			switch (a_roomBoundary.Direction)
			{
				case CardinalDirection.North:
				case CardinalDirection.South:
				{
					nMaxOffset = a_roomBoundary.Constraint.RoomWidth - nOpeningWidth - 2;
					break;
				}

				case CardinalDirection.East:
				case CardinalDirection.West:
				{
					nMaxOffset = a_roomBoundary.Constraint.RoomHeight - nOpeningWidth - 2;
					break;
				}
			}

			// A room width of 11 with a gap of 3 gives a maximum of 6, so the offset is 0 to 5.
			a_roomBoundary.CrossBoundaryOffset = Randomizer.Current.Next(nMaxOffset);
		}

		public override void InitializeConstraint(RoomConstraint a_constraint)
		{
			// Random sizes are 9, 11, 13 or 15.
			a_constraint.RoomWidth = _staticWidth ?? Randomizer.Current.Next(4, 8) * 2 + 1;
			a_constraint.RoomHeight = _staticHeight ?? Randomizer.Current.Next(4, 8) * 2 + 1;
		}
	}
}
