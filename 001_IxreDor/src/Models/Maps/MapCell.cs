/*
 * Represents one cell of a map grid: it links to its four neighbours, drives random maze carving
 * across the grid, and then builds the cell's room. Each neighbour link also pairs this cell's
 * boundary with the facing boundary in the neighbour's RoomConstraint, so both sides of a wall
 * share state. Carving runs ConnectWithRandomAdjacents recursively from a cell, and can then call
 * ConnectWithSetAdjacent on leftover cells; both only flag boundaries with ToBeOpened. BuildRoom
 * must run afterwards, because it is the step that turns those flags into openings through the
 * RoomBuilder. The IsCurrent, Visited and HasBeenMapped flags cascade one way, for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxreDor.Models;
using IxreDor.Models.Common;
using IxreDor.Models.Rooms;
using IxreDor.Models.Rooms.Builders;
using IxreDor.Models.Tiles;
using SupplamentalCL.Silverlight.Linq;
using SupplamentalCL.Silverlight.Practices;

namespace IxreDor.Models.Maps
{
    public class MapCell : BindableBase
    {
        /// <summary>
        /// Holds the four boundaries this cell's room must respect; created once in the constructor
        /// and never replaced.
        /// </summary>
        readonly RoomConstraint _constraint;

        Map _map = null;
        Room _room = null;

        /// <summary>
        /// True once ConnectWithRandomAdjacents has processed this cell; other cells use it to
        /// decide whether they may still carve into this one.
        /// </summary>
        bool _bIsSet = false;
        bool _bIsStart = false;
        bool _bIsEnd = false;
        bool _bIsCurrent = false;
        bool _bVisited = false;
        bool _bHasBeenMapped = false;

        MapCell _adjacentNorth = null;
        MapCell _adjacentSouth = null;
        MapCell _adjacentEast = null;
        MapCell _adjacentWest = null;

        /// <summary>
        /// Cells are created column by column, top to bottom, so only the north and west neighbours
        /// exist yet. Each new cell links itself back into them as their south and east neighbour.
        /// </summary>
        public MapCell(Map a_map, MapCell a_adjacentNorth, MapCell a_adjacentWest)
        {
            _map = a_map;
            _constraint = new RoomConstraint(this);

            if (a_adjacentNorth != null)
            {
                AdjacentNorth = a_adjacentNorth;
                // Writes the neighbour's field directly, so the neighbour raises no AdjacentSouth
                // notification; the constraint pairing was already done by the AdjacentNorth
                // setter above.
                AdjacentNorth._adjacentSouth = this;
            }

            if (a_adjacentWest != null)
            {
                AdjacentWest = a_adjacentWest;
                AdjacentWest._adjacentEast = this;
            }
        }

        #region Properties
        public bool IsSet
        {
            get { return _bIsSet; }
            private set
            {
                _bIsSet = value;
                RaisePropertyChanged("IsSet");
            }
        }
        public bool IsStart
        {
            get { return _bIsStart; }
            set
            {
                _bIsStart = value;
                // Mirrored into the constraint so the room builder can see it.
                Constraint.IsStart = value;
                RaisePropertyChanged("IsStart");
            }
        }
        public bool IsEnd
        {
            get { return _bIsEnd; }
            set
            {
                _bIsEnd = value;
                Constraint.IsEnd = value;
                RaisePropertyChanged("IsEnd");
            }
        }

        public bool IsCurrent
        {
            get { return _bIsCurrent; }
            set
            {
                // The equality guard stops repeated assignments from re-raising notifications or
                // re-running the Visited cascade.
                if (_bIsCurrent != value)
                {
                    _bIsCurrent = value;
                    RaisePropertyChanged("IsCurrent");

                    // Becoming current marks the cell visited, which in turn marks it mapped;
                    // clearing IsCurrent resets neither.
                    if (_bIsCurrent)
                        Visited = true;
                }
            }
        }
        public bool Visited
        {
            get { return _bVisited; }
            private set
            {
                if (_bVisited != value)
                {
                    _bVisited = value;
                    RaisePropertyChanged("Visited");

                    if (value)
                        HasBeenMapped = true;
                }
            }
        }
        public bool HasBeenMapped
        {
            get { return _bHasBeenMapped; }
            set
            {
                if (_bHasBeenMapped != value)
                {
                    _bHasBeenMapped = value;
                    RaisePropertyChanged("HasBeenMapped");
                }
            }
        }

        public MapCell AdjacentNorth
        {
            get { return _adjacentNorth; }
            private set
            {
                _adjacentNorth = value;
                RaisePropertyChanged("AdjacentNorth");

                // Pairs boundaries in both directions, because the RoomBoundary.Adjacent setter
                // also writes the back link. Only the north and west setters do this, since the
                // constructor only receives those two neighbours.
                if (value != null)
                    Constraint.NorthBoundary.Adjacent = _adjacentNorth.Constraint.SouthBoundary;
            }
        }
        public MapCell AdjacentSouth
        {
            get { return _adjacentSouth; }
            private set
            {
                _adjacentSouth = value;
                RaisePropertyChanged("AdjacentSouth");
            }
        }
        public MapCell AdjacentEast
        {
            get { return _adjacentEast; }
            private set
            {
                _adjacentEast = value;
                RaisePropertyChanged("AdjacentEast");
            }
        }
        public MapCell AdjacentWest
        {
            get { return _adjacentWest; }
            private set
            {
                _adjacentWest = value;
                RaisePropertyChanged("AdjacentWest");

                if (value != null)
                    Constraint.WestBoundary.Adjacent = _adjacentWest.Constraint.EastBoundary;
            }
        }

        /// <summary>
        /// A boundary counts as open once any of its blocking slots is false, which only happens
        /// after BuildRoom or ApplyAdjacent has changed it.
        /// </summary>
        public bool NorthIsOpen { get { return Constraint.NorthBoundary.IsOpen; } }
        public bool SouthIsOpen { get { return Constraint.SouthBoundary.IsOpen; } }
        public bool EastIsOpen { get { return Constraint.EastBoundary.IsOpen; } }
        public bool WestIsOpen { get { return Constraint.WestBoundary.IsOpen; } }


        public RoomConstraint Constraint
        {
            get { return _constraint; }
        }

        public Map Map
        {
            get { return _map; }
            private set
            {
                _map = value;
                RaisePropertyChanged("Map");
            }
        }
        public Room Room
        {
            get { return _room; }
            private set
            {
                _room = value;
                RaisePropertyChanged("Room");
            }
        }

        #endregion

        #region Read-Only Properties

        /// <summary>
        /// Yields up to four existing neighbours in north, south, east, west order; an edge cell
        /// yields fewer, and a corner cell yields two.
        /// </summary>
        public IEnumerable<MapCell> AdjacentCells
        {
            get
            {
                if (AdjacentNorth != null)
                    yield return AdjacentNorth;
                if (AdjacentSouth != null)
                    yield return AdjacentSouth;
                if (AdjacentEast != null)
                    yield return AdjacentEast;
                if (AdjacentWest != null)
                    yield return AdjacentWest;
            }
        }

        #endregion

        #region Behavior

        public bool IsAdjacentWith(MapCell a_other)
        {
            if (AdjacentCells.Contains(a_other)) return true;
            return false;
        }

        public void InitializeConstraint(RoomBuilder a_roomBuilder)
        {
            a_roomBuilder.InitializeConstraint(Constraint);
        }

        /// <summary>
        /// Flags alone do not open anything; each side with a neighbour and ToBeOpened set is
        /// opened by the builder before the room is generated from the constraint.
        /// </summary>
        public void BuildRoom(TileSet a_tileset, RoomBuilder a_roomBuilder)
        {
            if (AdjacentNorth != null && Constraint.NorthBoundary.ToBeOpened)
                a_roomBuilder.OpenBoundary(Constraint.NorthBoundary);
            if (AdjacentSouth != null && Constraint.SouthBoundary.ToBeOpened)
                a_roomBuilder.OpenBoundary(Constraint.SouthBoundary);
            if (AdjacentEast != null && Constraint.EastBoundary.ToBeOpened)
                a_roomBuilder.OpenBoundary(Constraint.EastBoundary);
            if (AdjacentWest != null && Constraint.WestBoundary.ToBeOpened)
                a_roomBuilder.OpenBoundary(Constraint.WestBoundary);
            // Assigns the field rather than the Room property, so no Room change notification is
            // raised here.
            _room = a_roomBuilder.CreateRandom(a_tileset, Constraint);
            _room.Map = this.Map;
            _room.Cell = this;

            // Next(0, 5) returns 0 to 4, so an item container is placed in about one room in five.
            if (Randomizer.Current.Next(0, 5) == 0)
                _room.PlaceItem(Game.Current.ItemCatalog.CreateItemContainer());
        }

        #endregion

        #region Map Cell Assembly Methods

        public CardinalDirection GetDirectionTo(MapCell a_other)
        {
            // Compares references, so a cell that is not one of the four neighbours yields None.
            if (AdjacentNorth == a_other)
                return CardinalDirection.North;
            if (AdjacentSouth == a_other)
                return CardinalDirection.South;
            if (AdjacentWest == a_other)
                return CardinalDirection.West;
            if (AdjacentEast == a_other)
                return CardinalDirection.East;

            return CardinalDirection.None;
        }

        /// <summary>
        /// Only marks the shared wall ToBeOpened on both sides; it returns false for a
        /// non-neighbour and changes nothing.
        /// </summary>
        public bool ConnectWith(MapCell a_other)
        {
            if (!IsAdjacentWith(a_other))
                return false;

            switch (GetDirectionTo(a_other))
            {
                case CardinalDirection.None:
                    return false;
                case CardinalDirection.North:
                    if (AdjacentNorth == null)
                        return false;
                    Constraint.NorthBoundary.ToBeOpened = true;
                    AdjacentNorth.Constraint.SouthBoundary.ToBeOpened = true;
                    break;
                case CardinalDirection.South:
                    if (AdjacentSouth == null)
                        return false;
                    Constraint.SouthBoundary.ToBeOpened = true;
                    AdjacentSouth.Constraint.NorthBoundary.ToBeOpened = true;
                    break;
                case CardinalDirection.East:
                    if (AdjacentEast == null)
                        return false;
                    Constraint.EastBoundary.ToBeOpened = true;
                    AdjacentEast.Constraint.WestBoundary.ToBeOpened = true;
                    break;
                case CardinalDirection.West:
                    if (AdjacentWest == null)
                        return false;
                    Constraint.WestBoundary.ToBeOpened = true;
                    AdjacentWest.Constraint.EastBoundary.ToBeOpened = true;
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Carves random passages depth-first from this cell and returns the neighbours it passed
        /// over that are still unset afterwards.
        /// </summary>
        internal IEnumerable<MapCell> ConnectWithRandomAdjacents()
        {
            Random r = Randomizer.Current;
            List<MapCell> lsRecursiveCells = new List<MapCell>();
            List<MapCell> lsRemaining = new List<MapCell>();
            
            // An already processed cell contributes nothing, which also ends the recursion when
            // two branches reach the same cell.
            if (IsSet)
                return new MapCell[0];

            // If a wall was already flagged, for example by the neighbour that recursed into this
            // cell, a single pass is enough. Otherwise passes repeat until at least one unset
            // neighbour is chosen.
            bool bHasExit = HasExit();

            do
            {
                if (AdjacentNorth != null)
                {
                    if (!AdjacentNorth.IsSet)
                    {
                        // Each unset neighbour has a 50% chance per pass of being connected and
                        // queued for recursion; otherwise it is recorded as remaining.
                        if (r.Next(2) == 0)
                        {
                            Constraint.NorthBoundary.ToBeOpened = true;
                            AdjacentNorth.Constraint.SouthBoundary.ToBeOpened = true;
                            lsRecursiveCells.Add(AdjacentNorth);
                            bHasExit = true;
                        }
                        else
                        {
                            lsRemaining.Add(AdjacentNorth);
                        }
                    }
                }
                if (AdjacentSouth != null)
                {
                    if (!AdjacentSouth.IsSet)
                    {
                        if (r.Next(2) == 0)
                        {
                            Constraint.SouthBoundary.ToBeOpened = true;
                            AdjacentSouth.Constraint.NorthBoundary.ToBeOpened = true;
                            lsRecursiveCells.Add(AdjacentSouth);
                            bHasExit = true;
                        }
                        else
                        {
                            lsRemaining.Add(AdjacentSouth);
                        }
                    }
                }
                if (AdjacentEast != null)
                {
                    if (!AdjacentEast.IsSet)
                    {
                        if (r.Next(2) == 0)
                        {
                            Constraint.EastBoundary.ToBeOpened = true;
                            AdjacentEast.Constraint.WestBoundary.ToBeOpened = true;
                            lsRecursiveCells.Add(AdjacentEast);
                            bHasExit = true;
                        }
                        else
                        {
                            lsRemaining.Add(AdjacentEast);
                        }
                    }
                }
                if (AdjacentWest != null)
                {
                    if (!AdjacentWest.IsSet)
                    {
                        if (r.Next(2) == 0)
                        {
                            Constraint.WestBoundary.ToBeOpened = true;
                            AdjacentWest.Constraint.EastBoundary.ToBeOpened = true;
                            lsRecursiveCells.Add(AdjacentWest);
                            bHasExit = true;
                        }
                        else
                        {
                            lsRemaining.Add(AdjacentWest);
                        }
                    }
                }
            } while (bHasExit == false);

            // Set before recursing, so neighbours see this cell as set and never carve back into
            // it or revisit it.
            IsSet = true;
            foreach (MapCell cell in lsRecursiveCells)
            {
                var result = cell.ConnectWithRandomAdjacents();
                // Union drops duplicates, so a cell skipped by several branches appears once.
                lsRemaining = lsRemaining.Union(result).ToList();
            }

            // Where is deferred, so IsSet is tested when the caller enumerates the result, not
            // here.
            return lsRemaining.Where(cell => !cell.IsSet);
        }

        /// <summary>
        /// Joins this cell to one randomly chosen neighbour that carving has already reached,
        /// attaching it to the existing passages.
        /// </summary>
        public void ConnectWithSetAdjacent()
        {
            IEnumerable<MapCell> qAdjacents = AdjacentCells;
            var qAdjacentSet = qAdjacents.Where(qAdjacent => qAdjacent.IsSet);
            var adjacent = qAdjacentSet.PickRandom(Randomizer.Current);
            ConnectWith(adjacent);
        }

        #endregion

        /// <summary>
        /// Re-raises the display flags without changing them. Room is dereferenced, so BuildRoom
        /// must have run first.
        /// </summary>
        public virtual void UpdateVisual()
        {
            RaisePropertyChanged("Visited");
            RaisePropertyChanged("HasBeenMapped");
            RaisePropertyChanged("IsStart");
            RaisePropertyChanged("IsEnd");
            Room.UpdateVisual();
        }

        /// <summary>
        /// Counts a side as an exit if it is flagged for opening or already open; the result seeds
        /// the loop in ConnectWithRandomAdjacents.
        /// </summary>
        protected bool HasExit()
        {
            if (Constraint.NorthBoundary.ToBeOpened || Constraint.NorthBoundary.IsOpen)
                return true;
            if (Constraint.SouthBoundary.ToBeOpened || Constraint.SouthBoundary.IsOpen)
                return true;
            if (Constraint.EastBoundary.ToBeOpened || Constraint.EastBoundary.IsOpen)
                return true;
            if (Constraint.WestBoundary.ToBeOpened || Constraint.WestBoundary.IsOpen)
                return true;
            return false;
        }
    }
}
