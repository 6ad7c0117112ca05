/*
 * Base for room builders: it holds a weight, creates the empty room with boundary offsets and
 * stairs, and offers tile painting and connectivity helpers that subclasses combine. Connectivity
 * rests on a TraversalState flag on each tilespace. ClearTraversalStates resets it, Traverse
 * floods passable tiles through orthogonal or, optionally, diagonal neighbours, and the query
 * methods read the marks, so each check must clear before flooding. SetTile refuses to overwrite
 * map exit tiles, which lets later painting leave stairs in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxreDor.Models.Common;
using IxreDor.Models.Tiles;
using SupplamentalCL.Silverlight.Interfaces;
using SupplamentalCL.Silverlight.Primitives;
using SupplamentalCL.Silverlight.Linq;

namespace IxreDor.Models.Rooms.Builders
{
	public abstract class RoomBuilder : IWeighted
	{
		private double _dWeight = 1.0;
		 
		public double Weight
		{
			get { 
				return _dWeight; 
			}
			set { 
				_dWeight = value; 
			}
		}

		public abstract void OpenBoundary(RoomBoundary a_roomBoundary);
		public abstract void InitializeConstraint(RoomConstraint a_constraint);
		 
		public virtual Room CreateRandom(
			TileSet a_tileset,
			RoomConstraint a_constraint)
		{
			Room qRoom = new Room(a_constraint.RoomWidth, a_constraint.RoomHeight);
			qRoom.NorthBoundaryOffset = a_constraint.NorthBoundary.CrossBoundaryOffset;
			qRoom.SouthBoundaryOffset = a_constraint.SouthBoundary.CrossBoundaryOffset;
			qRoom.EastBoundaryOffset = a_constraint.EastBoundary.CrossBoundaryOffset;
			qRoom.WestBoundaryOffset = a_constraint.WestBoundary.CrossBoundaryOffset;

			// An upstair goes only in a start room below the top map, and a downstair in the end
			// room.
			if (a_constraint.IsStart && !a_constraint.MapCell.Map.IsTopMap)
				PlaceUpstair(qRoom, a_tileset);

			if (a_constraint.IsEnd)
				PlaceDownstair(qRoom, a_tileset);

			return qRoom;
		}

		protected virtual void PlaceUpstair(Room a_room, TileSet a_tileset)
		{
			Tile qTile = a_tileset.CreateRandom(TileType.UpStair);
			Random qRand = Randomizer.Current;
			// Next(1, Width - 2) gives 1 to Width - 3, which keeps the stair off the outer wall. A
			// 9 wide room gives 1 to 6.
			int nX = qRand.Next(1, a_room.Width - 2);
			int nY = qRand.Next(1, a_room.Height - 2);
			a_room.SetTile(qTile, nX, nY);
		}

		protected virtual void PlaceDownstair(Room a_room, TileSet a_tileset)
		{
			Tile qTile = a_tileset.CreateRandom(TileType.DownStair);
			Random qRand = Randomizer.Current;
			int nX = qRand.Next(1, a_room.Width - 2);
			int nY = qRand.Next(1, a_room.Height - 2);
			a_room.SetTile(qTile, nX, nY);
		}

		protected virtual void SetTile(
			Room a_room, 
			IPositional a_positional, 
			ITileProvider a_tileProvider)
		{
			SetTile(a_room, a_positional.PositionX, a_positional.PositionY, a_tileProvider);
		}

		protected virtual void SetTile(
			Room a_room, 
			int a_nX, 
			int a_nY, 
			ITileProvider a_tileProvider)
		{
			Tile qOldTile = a_room.GetTile(a_nX, a_nY);

			// A tile flagged as a map exit is never replaced, so stairs survive wall, floor and
			// opening painting as well as cavern carving.
			if (qOldTile != null && qOldTile.IsMapExit)
				return;

			a_room.SetTile(a_tileProvider.Create(), a_nX, a_nY);
		}

		protected void DrawRect(
			Room a_room,
			Rectangle a_rectangle,
			ITileProvider a_tileProvider)
		{
			// Horizontal lines
			for (int nX = a_rectangle.Left; nX <= a_rectangle.Right; nX++)
			{
				SetTile(a_room, nX, a_rectangle.Top, a_tileProvider.Create());
				SetTile(a_room, nX, a_rectangle.Bottom, a_tileProvider.Create());
			}

			// Vertical lines
			for (int nY = a_rectangle.Top + 1; nY < a_rectangle.Bottom; nY++)
			{
				SetTile(a_room, a_rectangle.Left, nY, a_tileProvider.Create());
				SetTile(a_room, a_rectangle.Right, nY, a_tileProvider.Create());
			}
		}

		protected void FillRect(
			Room a_room,
			Rectangle a_rectangle,
			ITileProvider a_tileProvider,
			bool a_bInclusive = false)
		{
			// An exclusive fill shrinks the rectangle by one on every side, leaving the border
			// drawn by DrawRect. The loops then include Right and Bottom.
			if (!a_bInclusive)
				a_rectangle = a_rectangle.Inflate(-1, -1) as Rectangle;

			for (int nX = a_rectangle.Left; nX <= a_rectangle.Right; nX++)
			{
				for (int nY = a_rectangle.Top; nY <= a_rectangle.Bottom; nY++)
					SetTile(a_room, nX, nY, a_tileProvider.Create());
			}
		}

		protected void DrawOpening(
			Room a_room,
			RoomBoundary a_boundary,
			ITileProvider a_tileProvider)
		{
			switch (a_boundary.Direction)
			{
				case CardinalDirection.North:
				{
					// Only unblocked entries become floor, shifted along the edge by the
					// boundary's offset. With offset 2 and entries 3 to 5 open, positions 5 to 7
					// of the top row are painted.
					for (int i = 0; i < a_boundary.Blocking.Length; i++)
					{
						if (!a_boundary.Blocking[i])
							SetTile(a_room, i + a_boundary.CrossBoundaryOffset, 0, a_tileProvider);
					}

					break;
				}

				case CardinalDirection.South:
				{
					for (int i = 0; i < a_boundary.Blocking.Length; i++)
					{
						if (!a_boundary.Blocking[i])
							SetTile(a_room, i + a_boundary.CrossBoundaryOffset, a_room.Height - 1, a_tileProvider);
					}

					break;
				}

				case CardinalDirection.West:
				{
					for (int i = 0; i < a_boundary.Blocking.Length; i++)
					{
						if (!a_boundary.Blocking[i])
							SetTile(a_room, 0, i + a_boundary.CrossBoundaryOffset, a_tileProvider);
					}

					break;
				}

				case CardinalDirection.East:
				{
					for (int i = 0; i < a_boundary.Blocking.Length; i++)
					{
						if (!a_boundary.Blocking[i])
							SetTile(a_room, a_room.Width - 1, i + a_boundary.CrossBoundaryOffset, a_tileProvider);
					}

					break;
				}
			}
		}

		protected IEnumerable<Tilespace> GetMapExits(Room a_room)
		{
			return a_room.AllTilespaces.Where(i =>
				i.Tile != null && 
				(i.Tile.Type == TileType.DownStair ||
				i.Tile.Type == TileType.UpStair));
		}

		/// <summary>
		/// A passable tile on the top row counts as an exit, and the three methods below do the
		/// same for the other edges.
		/// </summary>
		protected IEnumerable<Tilespace> GetNorthExits(Room a_room)
		{
			return a_room.AllTilespaces.Where(tilespace =>
				tilespace.PositionY == 0 &&
				tilespace.Tile != null && 
				!tilespace.Tile.Blocks);
		}

		protected IEnumerable<Tilespace> GetSouthExits(Room a_room)
		{
			return a_room.AllTilespaces.Where(tilespace =>
				tilespace.PositionY == a_room.Height - 1 &&
				tilespace.Tile != null &&
				!tilespace.Tile.Blocks);
		}

		protected IEnumerable<Tilespace> GetWestExits(Room a_room)
		{
			return a_room.AllTilespaces.Where(tilespace =>
				tilespace.PositionX == 0 &&
				tilespace.Tile != null &&
				!tilespace.Tile.Blocks);
		}

		protected IEnumerable<Tilespace> GetEastExits(Room a_room)
		{
			return a_room.AllTilespaces.Where(tilespace =>
				tilespace.PositionX == a_room.Width - 1 &&
				tilespace.Tile != null &&
				!tilespace.Tile.Blocks);
		}

		/// <summary>
		/// Returns passable tiles one step diagonally inside each corner of the outer ring.
		/// </summary>
		protected IEnumerable<Tilespace> GetFreeCornerTiles(Room a_room)
		{
			return a_room.AllTilespaces.Where(tilespace =>
				((tilespace.PositionX == 1 && tilespace.PositionY == 1) ||
				(tilespace.PositionX == a_room.Width - 2 && tilespace.PositionY == 1) ||
				(tilespace.PositionX == a_room.Width - 2 && tilespace.PositionY == a_room.Height - 2) ||
				(tilespace.PositionX == 1 && tilespace.PositionY == a_room.Height - 2)) &&
				tilespace.Tile != null &&
				!tilespace.Tile.Blocks);
		}

		/// <summary>
		/// Empty by default. Overrides add tiles that ExitsTouch and CountTilesNearExits must keep
		/// connected.
		/// </summary>
		protected virtual IEnumerable<Tilespace> GetImportantTiles(Room a_room, RoomConstraint a_constraint)
		{
			return new Tilespace[]{};
		}

		protected IEnumerable<Tilespace> GetInteriorTilespaces(Room a_room)
		{
			// ToArray fixes the set of tilespaces at call time, unlike the lazy queries around it.
			return a_room.AllTilespaces
				.Where(qTilespace => 
					qTilespace.PositionX > 0 && 
					qTilespace.PositionX < a_room.Width - 1 &&
					qTilespace.PositionY > 0 && 
					qTilespace.PositionY < a_room.Height - 1).ToArray();
		}

		protected void ClearTraversalStates(Room a_room)
		{
			a_room.AllTilespaces.Do(i => i.TraversalState = false);
		}

		protected IEnumerable<Tilespace> GetTraversedTilespaces(Room a_room)
		{
			return a_room.AllTilespaces.Where(qTilespace =>
				qTilespace.Tile != null &&
				!qTilespace.Tile.Blocks &&
				qTilespace.TraversalState);
		}

		protected IEnumerable<Tilespace> GetNotTraversedTilespaces(Room a_room)
		{
			return a_room.AllTilespaces.Where(qTilespace =>
				qTilespace.Tile != null &&
				!qTilespace.Tile.Blocks &&
				!qTilespace.TraversalState);
		}

		protected bool AllTilesTouch(Room a_room)
		{
			// The query is lazy, so the Any below re-runs it after Traverse and sees the new
			// marks. Marks left by an earlier flood count as reached, so callers clear them first.
			// A room with no passable tile yields false.
			var qNotTraversedTilespaces = GetNotTraversedTilespaces(a_room);
			Tilespace qFirst = qNotTraversedTilespaces.FirstOrDefault();

			if (qFirst == null)
				return false;
			else
			{
				Traverse(qFirst, false);
			}

			return !qNotTraversedTilespaces.Any();
		}

		/// <summary>
		/// Collects edge openings, stairs and important tiles, floods from the first, and reports
		/// whether every one was reached. With nothing collected it returns true. A blocking tile
		/// in the list is never marked, so it makes the result false.
		/// </summary>
		protected bool ExitsTouch(Room a_room, RoomConstraint a_constraint, bool a_bIncludeCorners)
		{
			ClearTraversalStates(a_room);
			var qExitables = new List<Tilespace>();
			qExitables.AddRange(GetNorthExits(a_room));
			qExitables.AddRange(GetSouthExits(a_room));
			qExitables.AddRange(GetWestExits(a_room));
			qExitables.AddRange(GetEastExits(a_room));
			qExitables.AddRange(GetMapExits(a_room));
			qExitables.AddRange(GetImportantTiles(a_room, a_constraint));
			
			if (!qExitables.Any())
				return true;
			else
				Traverse(qExitables.First(), false); 

			return !qExitables.Any(i => !i.TraversalState);
		}

		/// <summary>
		/// Counts every tilespace marked by a flood from the first collected tile, stairs included.
		/// CavernRoomBuilder compares this count with its target.
		/// </summary>
		protected int CountTilesNearExits(Room a_room, RoomConstraint a_constraint)
		{
			ClearTraversalStates(a_room);
			var qExitables = new List<Tilespace>();
			qExitables.AddRange(GetNorthExits(a_room));
			qExitables.AddRange(GetSouthExits(a_room));
			qExitables.AddRange(GetWestExits(a_room));
			qExitables.AddRange(GetEastExits(a_room));
			qExitables.AddRange(GetMapExits(a_room));
			qExitables.AddRange(GetImportantTiles(a_room, a_constraint));
			Traverse(qExitables.First(), false); 
			return a_room.AllTilespaces.Count(i => i.TraversalState);
		}

		protected void FillUnconnectedTilespaces(
			Room a_room,
			ITileProvider a_tileProvider)
		{
			ClearTraversalStates(a_room);
			Tilespace qStart;

			// Floods from every edge opening without clearing in between, so marks accumulate
			// across all edges. Stairs are not used as starting points.
			foreach (Tilespace qTilespace in GetNorthExits(a_room))
			{
				qStart = qTilespace;
				Traverse(qStart, false);
			}

			foreach (Tilespace qTilespace in GetSouthExits(a_room))
			{
				qStart = qTilespace;
				Traverse(qStart, false);
			}

			foreach (Tilespace qTilespace in GetEastExits(a_room))
			{
				qStart = qTilespace;
				Traverse(qStart, false);
			}

			foreach (Tilespace qTilespace in GetWestExits(a_room))
			{
				qStart = qTilespace;
				Traverse(qStart, false);
			}
			
			// Each passable tile left unmarked is replaced by the provider's tile, except map
			// exits, which SetTile keeps.
			foreach (Tilespace qTilespace in GetNotTraversedTilespaces(a_room))
			{
				qStart = qTilespace;
				SetTile(a_room, qStart.PositionX, qStart.PositionY, a_tileProvider);
			}
		}

		/// <summary>
		/// This is depth-first recursion. Marking a tile before recursing stops cycles, and the
		/// recursion depth can reach the number of passable tiles.
		/// </summary>
		protected void Traverse(Tilespace a_tilespace, bool a_bIncludeDiagonals)
		{
			if (a_tilespace == null)
				return;

			if (a_tilespace.Tile == null)
				return;

			if (a_tilespace.Tile.Blocks)
				return;

			if (a_tilespace.TraversalState)
				return;

			a_tilespace.TraversalState = true;

			// A map exit is marked but not expanded, so paths cannot run through a stair. Two
			// areas joined only by a stair count as separate.
			if (a_tilespace.IsMapExit)
				return;

			Traverse(a_tilespace.NorthTilespace, a_bIncludeDiagonals);

			if (a_bIncludeDiagonals)
				Traverse(a_tilespace.NorthWestTilespace, a_bIncludeDiagonals);

			Traverse(a_tilespace.WestTilespace, a_bIncludeDiagonals);

			if (a_bIncludeDiagonals)
				Traverse(a_tilespace.SouthWestTilespace, a_bIncludeDiagonals);

			Traverse(a_tilespace.SouthTilespace, a_bIncludeDiagonals);

			if (a_bIncludeDiagonals)
				Traverse(a_tilespace.SouthEastTilespace, a_bIncludeDiagonals);

			Traverse(a_tilespace.EastTilespace, a_bIncludeDiagonals);

			if (a_bIncludeDiagonals)
				Traverse(a_tilespace.NorthEastTilespace, a_bIncludeDiagonals);
		}
	}
}
