/*
 * Models one dungeon level as a grid of MapCell objects kept row-major in a flat array, with each
 * cell wired to its neighbours when the grid is filled. Randomize picks a start cell, grows
 * connections outward until no unset cell remains in the frontier, and picks an end cell. Build
 * then chooses a room builder for each cell and builds every room. The start and end cells supply
 * the up and down stair tilespaces, and setting NextMap links this map's down stair to the next
 * map's up stair in both directions. Randomize must run before the stair lookups, which read
 * StartCell and EndCell.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using IxreDor.Models.Characters;
using IxreDor.Models.Rooms;
using IxreDor.Models.Rooms.Builders;
using IxreDor.Models.Common;
using IxreDor.Models.Tiles;
using SupplamentalCL.Silverlight;
using SupplamentalCL.Silverlight.Practices;
using SupplamentalCL.Silverlight.Interfaces;
using SupplamentalCL.Silverlight.Linq;


namespace IxreDor.Models.Maps
{
    public class Map : BindableBase
    {
        /// <summary>
        /// When true, Build skips placing the paper map item.
        /// </summary>
        private bool _testMode = false;

        private readonly int _level = 1;
        private readonly int _nWidth = 2;
        private readonly int _nHeight = 2;
        private string _strMapName = "";
        private bool _bIsTopMap = false;
        /// <summary>
        /// Flat grid of Width times Height cells, indexed width * y + x; the array is fixed at
        /// construction and Clear only replaces its elements.
        /// </summary>
        private readonly MapCell[] _mapCells = null;
        private MapCell _startCell = null;
        private MapCell _endCell = null;
        private MapCell _currentCell = null;
        private ICharacterSet<Beast> _characterset = null;
        private bool _bHasBeenMapped = false;

        private Map _previousMap = null;
        private Map _nextMap = null;
        private ObservableCollection<Map> _missionMaps = new ObservableCollection<Map>();


        public Map(int a_level, int a_nWidth, int a_nHeight)
        {
            _level = a_level;
            _nWidth = a_nWidth;
            _nHeight = a_nHeight;
            _mapCells = new MapCell[_nWidth * _nHeight];
            // Clear fills every slot before the handlers below are attached, so GetCell returns a
            // cell for every in-range coordinate from here on.
            this.Clear();

            // OnNextMapChanged runs when NextMap is set and links the stairs of the two maps; it
            // is handed a token that it disposes once linking has happened.
            NotifyPropertyChangedEx.AddPropertyChangedHandler(this, "NextMap", this.OnNextMapChanged);
            ObservableCollectionListener.CreateAddListener(_missionMaps, this.OnMissionMapsAdded);
        }

        public bool TestMode
        {
            get { return _testMode; }
            set { _testMode = value; }
        }

        public int Level
        {
            get { return _level; }
        }

        public string MapName
        {
            get { return _strMapName; }
            set
            {
                _strMapName = value;
                this.RaisePropertyChanged("MapName");
            }
        }

        public int Width
        {
            get { return _nWidth; }
        }

        public int Height
        {
            get { return _nHeight; }
        }

        public bool IsTopMap
        {
            get { return _bIsTopMap; }
            set
            {
                _bIsTopMap = value;
                this.RaisePropertyChanged("IsTopMap");
            }
        }

        public Map PreviousMap
        {
            get { return _previousMap; }
            set
            {
                _previousMap = value;
                this.RaisePropertyChanged("PreviousMap");
            }
        }

        public Map NextMap
        {
            get { return _nextMap; }
            set
            {
                _nextMap = value;
                this.RaisePropertyChanged("NextMap");
            }
        }

        public MapCell StartCell
        {
            get { return _startCell; }
            private set
            {
                _startCell = value;
                this.RaisePropertyChanged("StartCell");
            }
        }

        public MapCell EndCell
        {
            get { return _endCell; }
            private set
            {
                _endCell = value;
                this.RaisePropertyChanged("EndCell");
            }
        }

        public MapCell CurrentCell
        {
            get { return _currentCell; }
            private set
            {
                // Comparing first means reassigning the same cell neither raises a change nor
                // toggles its flag; the old cell is unflagged before the new one is flagged, so at
                // most one cell has IsCurrent set.
                if (_currentCell != value)
                {
                    if (_currentCell != null) _currentCell.IsCurrent = false;
                    _currentCell = value;
                    this.RaisePropertyChanged("CurrentCell");
                    if (_currentCell != null) _currentCell.IsCurrent = true;
                }
            }
        }

        public bool HasBeenMapped
        {
            get { return _bHasBeenMapped; }
            set
            {
                // Only a real change pushes the flag to every cell and redraws the game, so
                // repeated sets of the same value do no work.
                if (_bHasBeenMapped != value)
                {
                    _bHasBeenMapped = value;
                    this.RaisePropertyChanged("HasBeenMapped");
                    foreach (MapCell cell in _mapCells) cell.HasBeenMapped = value;
                    Game.Current.UpdateVisual();
                }
            }
        }

        public ICharacterSet<Beast> Beasts
        {
            get { return _characterset; }
            set
            {
                _characterset = value;
                this.RaisePropertyChanged("Beasts");
            }
        }

        public bool MoveCurrentNorth()
        {
            // Each move fails and leaves the position unchanged when there is no current cell or
            // no neighbour in that direction; neighbours come from the cell links, not from grid
            // arithmetic.
            if (CurrentCell == null || CurrentCell.AdjacentNorth == null) return false;
            CurrentCell = CurrentCell.AdjacentNorth;
            return true;
        }

        public bool MoveCurrentSouth()
        {
            if (CurrentCell == null || CurrentCell.AdjacentSouth == null) return false;
            CurrentCell = CurrentCell.AdjacentSouth;
            return true;
        }

        public bool MoveCurrentWest()
        {
            if (CurrentCell == null || CurrentCell.AdjacentWest == null) return false;
            CurrentCell = CurrentCell.AdjacentWest;
            return true;
        }

        public bool MoveCurrentEast()
        {
            if (CurrentCell == null || CurrentCell.AdjacentEast == null) return false;
            CurrentCell = CurrentCell.AdjacentEast;
            return true;
        }

        public MapLocation GetStartingLocation()
        {
            // Needs StartCell set by Randomize; the first up-stair tilespace in its room becomes
            // the arrival point, and a room without one gives null.
            Room room = this.StartCell.Room;
            if (room == null) return null;
            Tilespace space = room.AllTilespaces
                .Where(qTilespace => qTilespace.IsUpStair)
                .FirstOrDefault<Tilespace>();
            if (space == null) return null;
            return new MapLocation(this, room, space);
        }

        public MapLocation GetEndingLocation()
        {
            // Same lookup as GetStartingLocation, but in the end cell's room and for the first
            // down stair.
            Room room = this.EndCell.Room;
            if (room == null) return null;
            Tilespace space = room.AllTilespaces
                .Where(qTilespace => qTilespace.IsDownStair)
                .FirstOrDefault<Tilespace>();
            if (space == null) return null;
            return new MapLocation(this, room, space);
        }

        public Tilespace GetStartingSpace()
        {
            // Returns the bare tilespace rather than a MapLocation so OnNextMapChanged can set its
            // JumpLocation.
            Room room = this.StartCell.Room;
            if (room == null) return null;
            Tilespace space = room.AllTilespaces
                .Where(qTilespace => qTilespace.IsUpStair)
                .FirstOrDefault<Tilespace>();
            return space;
        }

        public Tilespace GetEndingSpace()
        {
            Room room = this.EndCell.Room;
            if (room == null) return null;
            Tilespace space = room.AllTilespaces
                .Where(qTilespace => qTilespace.IsDownStair)
                .FirstOrDefault<Tilespace>();
            return space;
        }

        private void Clear()
        {
            // Columns are filled left to right and each column top to bottom, so when (x, y) is
            // created the cells at (x, y-1) and (x-1, y) already belong to this pass; at the
            // edges, such as x-1 = -1, GetCell returns null and that is what the new cell
            // receives.
            for (int x = 0; x < _nWidth; x++)
            {
                for (int y = 0; y < _nHeight; y++)
                {
                    this.SetCell(
                        new MapCell(this, this.GetCell(x, y - 1), this.GetCell(x - 1, y)),
                        x,
                        y);
                }
            }
        }

        public void Randomize()
        {
            // Starts from a fresh grid so links from an earlier layout don't carry over.
            this.Clear();
            Random random = Randomizer.Current;

            Stack<MapCell> visitMe = new Stack<MapCell>();

            // A one-cell map has nothing to connect, so that cell is start, current and end at
            // once.
            if (_mapCells.Length == 1)
            {
                StartCell = CurrentCell = EndCell = _mapCells[0];
            }
            else
            {
                IEnumerable<MapCell> available = _mapCells.AsEnumerable();
                MapCell cell = available.PickRandom(random);
                cell.IsStart = true;
                StartCell = cell;
                CurrentCell = cell;

                // Frontier of neighbouring cells not yet set; it begins empty and grows by
                // whatever each newly connected cell returns.
                IEnumerable<MapCell> unclaimed = new MapCell[0];
                IEnumerable<MapCell> unclaimedNow = null;

                do
                {
                    unclaimedNow = cell.ConnectWithRandomAdjacents();
                    // Union drops duplicates, and because Where is deferred the IsSet filter is
                    // applied again every time the frontier is enumerated, so cells that have
                    // become set drop out without being removed explicitly.
                    unclaimed = unclaimed
                        .Union(unclaimedNow)
                        .Where(qCell => !qCell.IsSet);

                    if (unclaimed.Any())
                    {
                        // The next cell to grow from is taken from the frontier and joined to an
                        // already set neighbour before it connects onward. EndCell is drawn
                        // separately from the same frontier, so it is overwritten on every pass
                        // and the pick from the last non-empty frontier stands.
                        cell = unclaimed.PickRandom();
                        cell.ConnectWithSetAdjacent();

                        EndCell = unclaimed.PickRandom();
                    }
                }
                while (unclaimed.Any());

                // When the loop never assigned an end, for example because the start cell's
                // connections returned no unset cells, the end is drawn from the whole grid and
                // may be the start itself.
                if (EndCell == null)
                {
                    EndCell = available.PickRandom(random);
                }
            }
            // Set here so the one-cell branch, which skips the flagging above, also gets both
            // flags.
            StartCell.IsStart = true;
            EndCell.IsEnd = true;
        }

        public void Build(TileSet a_tileSet, RoomBuilder[] a_roomBuilders)
        {
            Dictionary<MapCell, RoomBuilder> buildersForRooms = new Dictionary<MapCell, RoomBuilder>();

            // First pass: every cell gets a weighted random builder and has its constraint
            // initialized before any room is built in the second pass; the dictionary keeps each
            // cell paired with the same builder across both passes.
            foreach (MapCell cell in _mapCells)
            {
                RoomBuilder builder = a_roomBuilders.PickWeighted(Randomizer.Current);
                buildersForRooms[cell] = builder;
                cell.InitializeConstraint(builder);
            }

            foreach (MapCell cell in _mapCells)
            {
                RoomBuilder builder = buildersForRooms[cell];
                cell.BuildRoom(a_tileSet, builder);
            }

            if (!TestMode)
            {
                //*** place paper map ***
                MapCell cell = _mapCells.PickRandom();
                cell.Room.PlaceItem(Game.Current.ItemCatalog.CreatePaperMap(this));
            }
        }

        public virtual void UpdateVisual()
        {
            foreach (MapCell cell in _mapCells) cell.UpdateVisual();
        }

        private void SetCell(MapCell a_cell, int a_nX, int a_nY)
        {
            // Writes outside the grid are ignored without error.
            if (a_nX < 0 || a_nX >= _nWidth || a_nY < 0 || a_nY >= _nHeight) return;
            _mapCells[_nWidth * a_nY + a_nX] = a_cell;
        }

        public MapCell GetCell(int a_nX, int a_nY)
        {
            // Out-of-range coordinates give null instead of throwing, which Clear relies on at the
            // grid edges. Index example: in a 3-wide map, (2, 1) reads slot 3 * 1 + 2 = 5.
            if (a_nX < 0 || a_nX >= _nWidth || a_nY < 0 || a_nY >= _nHeight) return null;
            return _mapCells[_nWidth * a_nY + a_nX];
        }

        public void OnNextMapChanged(IDisposable a_token)
        {
            // Setting NextMap to null does nothing and leaves the token undisposed, so only a
            // non-null value leads to linking and disposal.
            if (NextMap == null) return;
            // Each missing stair is skipped on its own, so one direction can be linked while the
            // other stays unset.
            Tilespace space = this.GetEndingSpace();
            if (space != null) space.JumpLocation = NextMap.GetStartingLocation();
            space = NextMap.GetStartingSpace();
            if (space != null) space.JumpLocation = this.GetEndingLocation();
            a_token.Dispose();
        }

        private void OnMissionMapsAdded(IEnumerable<Map> a_addedMaps)
        {
        }
    }
}
