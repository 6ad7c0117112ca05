/*
 * Room holds a fixed-size grid of tilespaces plus observable lists of characters and items, and
 * serves as both the shadow-casting target and the path-finding environment for that grid. The
 * constructor builds the grid in row-major order, handing each new tilespace its already-built
 * north and west neighbours, and creates a TurnProvider bound to this room. Changes to the
 * Characters collection drive the turn system: added characters are placed if they have no
 * position and then registered, and removed or cleared characters are unregistered. EnterPlayer
 * restocks the room with random beasts and the player, and event handlers remove beasts that die
 * and players that leave.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

using SupplamentalCL.Silverlight.Practices;
using SupplamentalCL.Silverlight.Linq;

using SilverlightShadowCasting;

using IxreDor.Models.Maps;
using IxreDor.Models.Tiles;
using IxreDor.Models.Items;
using IxreDor.Models.Characters;

using IxreDor.Models.Common;
using IxreDor.Models.TurnSystem;

namespace IxreDor.Models.Rooms
{
    public class Room: BindableBase, IShadowCasterTarget, IPathFinderEnvironment
    {
        #region variables

        /// <summary>
        /// Created once in the constructor and kept in step with Characters by
        /// OnCharacterCollectionChanged.
        /// </summary>
        private readonly TurnProvider _turnProvider;
        private int _nWidth = 11;
        private int _nHeight = 11;
        /// <summary>
        /// Flat row-major grid where cell (x, y) lives at index Width * y + x; for an 11-wide room,
        /// (3, 2) is at 11 * 2 + 3 = 25. It is sized once in the constructor from the width and
        /// height.
        /// </summary>
        private readonly Tilespace[] _tilespaces = null;

        private ObservableCollection<Character> _characters = new ObservableCollection<Character>();
        private ObservableCollection<Item> _items = new ObservableCollection<Item>();

        private Map _map = null;
        private MapCell _cell = null;

        /// <summary>
        /// Boundary offsets are only stored and raised as property changes here; nothing in this
        /// class reads them.
        /// </summary>
        private int _nNorthBoundaryOffset = 0;
        private int _nSouthBoundaryOffset = 0;
        private int _nEastBoundaryOffset = 0;
        private int _nWestBoundaryOffset = 0;
        #endregion

        public Room(int a_nWidth, int a_nHeight)
        {
            _nWidth = a_nWidth;
            _nHeight = a_nHeight;

            _tilespaces = new Tilespace[_nWidth * _nHeight];

            // The handler is attached before any character is added, so every later add, remove or
            // clear reaches the turn provider.
            _characters.CollectionChanged += new NotifyCollectionChangedEventHandler(OnCharacterCollectionChanged);

            _turnProvider = new TurnProvider(this);

            // Rows are filled top to bottom and left to right, so the north cell (previous row)
            // and west cell (previous column) already exist when each tilespace is built; on the
            // top row and left column null is passed instead.
            for (int y = 0; y < _nHeight; y++)
            {
                for (int x = 0; x < _nWidth; x++)
                {
                    Tilespace tilespaceNorth = null;
                    if (y >= 1)
                        tilespaceNorth = _tilespaces[_nWidth * (y - 1) + x];

                    Tilespace tilespaceWest = null;
                    if (x >= 1)
                        tilespaceWest = _tilespaces[_nWidth * y + (x - 1)];

                    _tilespaces[_nWidth * y + x] = new Tilespace(this, x, y, 
                                                                    tilespaceNorth, tilespaceWest);
                }
            }
        }

        #region accessors

        public Map Map
        {
            get { return _map; }
            set
            {
                _map = value;

                RaisePropertyChanged("Map");
            }
        }

        public MapCell Cell
        {
            get { return _cell; }
            set
            {
                _cell = value;

                RaisePropertyChanged("Cell");
            }
        }

        public int Width
        {
            get { return _nWidth; }
            private set
            {
                _nWidth = value;

                RaisePropertyChanged("Width");
            }
        }

        public int Height
        {
            get { return _nHeight; }
            private set
            {
                _nHeight = value;

                RaisePropertyChanged("Height");
            }
        }

        public int NorthBoundaryOffset
        {
            get { return _nNorthBoundaryOffset; }
            set
            {
                _nNorthBoundaryOffset = value;

                RaisePropertyChanged("NorthBoundaryOffset");
            }
        }

        public int SouthBoundaryOffset
        {
            get { return _nSouthBoundaryOffset; }
            set
            {
                _nSouthBoundaryOffset = value;

                RaisePropertyChanged("SouthBoundaryOffset");
            }
        }

        public int EastBoundaryOffset
        {
            get { return _nEastBoundaryOffset; }
            set
            {
                _nEastBoundaryOffset = value;

                RaisePropertyChanged("EastBoundaryOffset");
            }
        }

        public int WestBoundaryOffset
        {
            get { return _nWestBoundaryOffset; }
            set
            {
                _nWestBoundaryOffset = value;

                RaisePropertyChanged("WestBoundaryOffset");
            }
        }


        /// <summary>
        /// A room with no Map counts as unmapped.
        /// </summary>
        public bool HasBeenMapped
        {
            get
            {
                if (Map == null)
                    return false;

                return Map.HasBeenMapped;
            }
        }

        public ObservableCollection<Character> Characters
        {
            get { return _characters; }
            private set { _characters = value; RaisePropertyChanged("Characters"); }
        }

        public ObservableCollection<Item> Items
        {
            get { return _items; }
            private set { _items = value; RaisePropertyChanged("Items"); }
        }

        public IEnumerable<Tilespace> AllTilespaces
        {
            get { return _tilespaces; }
        }

        /// <summary>
        /// Computed from HasBeenMapped and Items, so its change notification is raised by
        /// UpdateVisual rather than by a setter.
        /// </summary>
        public bool HasMappedItems
        {
            get
            {
                if (HasBeenMapped == false)
                    return false;

                return Items.Any();
            }
        }
        #endregion

        #region methods

        public void BeginTurns()
        {
            if (_turnProvider == null)
                return;

            _turnProvider.BeginTurnSystem();
        }

        public void EndTurns()
        {
            if (_turnProvider == null)
                return;

            _turnProvider.EndTurnSystem();
        }

        /// <summary>
        /// Out-of-range coordinates are ignored silently; the same bounds test guards all the
        /// coordinate accessors below, which return null instead.
        /// </summary>
        public void SetTile(Tile a_tile, int a_nX, int a_nY)
        {
            if (a_nX < 0 || a_nX >= _nWidth ||
                a_nY < 0 || a_nY >= _nHeight)
                return;

            _tilespaces[_nWidth * a_nY + a_nX].Tile = a_tile;
        }

        /// <summary>
        /// The factory is only called for an in-range cell, so no tile is created for coordinates
        /// outside the grid.
        /// </summary>
        public void SetTile(ITileProvider a_tileFactory, int a_nX, int a_nY)
        {
            if (a_nX < 0 || a_nX >= _nWidth ||
                a_nY < 0 || a_nY >= _nHeight)
                return;

            _tilespaces[_nWidth * a_nY + a_nX].Tile = a_tileFactory.Create();
        }

        public Tile GetTile(int a_nX, int a_nY)
        {
            if (a_nX < 0 || a_nX >= _nWidth ||
                a_nY < 0 || a_nY >= _nHeight)
                return null;

            return _tilespaces[_nWidth * a_nY + a_nX].Tile;
        }

        public Tilespace GetTilespace(int a_nX, int a_nY)
        {
            if (a_nX < 0 || a_nX >= _nWidth ||
                a_nY < 0 || a_nY >= _nHeight)
                return null;

            return _tilespaces[_nWidth * a_nY + a_nX];
        }

        /// <summary>
        /// Order is north, west, east, south; entries for neighbours outside the grid are null, so
        /// the array always has four slots.
        /// </summary>
        public Tilespace[] GetSurroundingSpaces(int a_nX, int a_nY)
        {
            return new Tilespace[]
            {
                GetTilespace(a_nX, a_nY - 1),
                GetTilespace(a_nX - 1, a_nY),
                GetTilespace(a_nX + 1, a_nY),
                GetTilespace(a_nX, a_nY + 1)
            };
        }

        /// <summary>
        /// The result is indexed [x, y], column first, unlike the row-major flat array.
        /// </summary>
        public Tilespace[,] GetAllSpaces()
        {
            Tilespace[,] tilespaces = new Tilespace[_nWidth, _nHeight];

            for (int y = 0; y < _nHeight; y++)
            {
                for (int x = 0; x < _nWidth; x++)
                    tilespaces[x, y] = GetTilespace(x, y);
            }

            return tilespaces;
        }

        /// <summary>
        /// Returns a deferred query, so it reflects Characters at the time it is enumerated.
        /// </summary>
        public IEnumerable<Character> GetCharacters(int a_nX, int a_nY)
        {
            var characterEnum = from character in Characters
                                where character.PositionX == a_nX && character.PositionY == a_nY
                                select character;

            return characterEnum;
        }

        public IEnumerable<Item> GetItems(int a_nX, int a_nY)
        {
            var itemEnum = from item in Items
                           where item.PositionX == a_nX && item.PositionY == a_nY
                           select item;

            return itemEnum;
        }

        /// <summary>
        /// The beast count comes from WeightedEx.PickWeighted using the shared Randomizer.Current
        /// and the listed arguments; the beasts are then created for that count and the player's
        /// and map's levels.
        /// </summary>
        public void EnterPlayer(Player a_player)
        {
            int nBeastCount = WeightedEx.PickWeighted<int>(Randomizer.Current,
                                                           0, 1d, 1, 2d, 2, 2d, 3, 1d, 4, 0.5, 5, 0.125, 6, 0.0625);

            IEnumerable<Beast> enemyEnum = Map.Beasts.CreateRandom(nBeastCount, a_player.Level, Map.Level);
            
            // Clear raises a Reset notification, which unregisters every character from the turn
            // provider before the new set is added.
            Characters.Clear();            

            // Each add runs OnCharacterCollectionChanged, which places an unpositioned beast and
            // registers it; subscribing to Die lets a dead beast remove itself.
            foreach (Beast enemy in enemyEnum)
            {
                enemy.Die += OnBeastDie;
                Characters.Add(enemy);
            }

            a_player.ExitingRoom += OnPlayerExitingRoom;
            // The player is added after the beasts, so if it needs placing, cells taken by
            // already-placed beasts are avoided.
            Characters.Add(a_player);

            // Called only after all characters are registered so the turn state starts fresh for
            // the whole new set.
            _turnProvider.ResetAllTurns();
        }

        /// <summary>
        /// Picks a random non-blocking cell with all four neighbour links set and no other
        /// character on it, and moves the character there; it does not add the character to
        /// Characters. Returns false when no cell qualifies.
        /// </summary>
        public bool PlaceCharacter(Character a_character)
        {
            IEnumerable<Tilespace> tilespaceEnum = from tilespace in _tilespaces
                                                   where tilespace.Tile.Blocks == false &&
                                                         tilespace.NorthTilespace != null &&
                                                         tilespace.SouthTilespace != null &&
                                                         tilespace.EastTilespace != null &&
                                                         tilespace.WestTilespace != null
                                                   select tilespace;

            List<Tilespace> tilespaceList = new List<Tilespace>();

            foreach (var tilespace in tilespaceEnum)
            {
                // The character being placed is excluded, so its own current position does not
                // count as occupied.
                var characterEnum = from character in Characters
                                    where character.PositionX == tilespace.PositionX &&
                                          character.PositionY == tilespace.PositionY &&
                                          character != a_character
                                    select character;

                if (!characterEnum.Any())
                    tilespaceList.Add(tilespace);
            }

            if (!tilespaceList.Any())
                return false;

            Tilespace priorityTilespace = tilespaceList.PickRandom();

            a_character.PositionX = priorityTilespace.PositionX;
            a_character.PositionY = priorityTilespace.PositionY;

            return true;
        }

        /// <summary>
        /// Places at an exact cell, returning false when the coordinates match no tilespace, the
        /// tilespace blocks, or another character already stands there.
        /// </summary>
        public bool PlaceCharacter(Character a_character, int a_positionX, int a_positionY)
        {
            var tilespaceEnum = from i in _tilespaces
                                where i.PositionX == a_positionX && i.PositionY == a_positionY
                                select i;

            // Coordinates are unique per tilespace, so this yields the single match, or null for
            // coordinates outside the grid.
            var tilespace = tilespaceEnum.SingleOrDefault();

            if (tilespace == null)
                return false;

            if (tilespace.Blocks == true)
                return false;

            var existingCharacterEnum = from character in Characters
                                        where character.PositionX == tilespace.PositionX &&
                                              character.PositionY == tilespace.PositionY &&
                                              character != a_character
                                        select character;

            if (existingCharacterEnum.Any())
                return false;

            a_character.PositionX = tilespace.PositionX;
            a_character.PositionY = tilespace.PositionY;

            return true;
        }

        /// <summary>
        /// Same random cell selection as PlaceCharacter, but only other items count as occupying a
        /// cell; characters are not checked. On success the item is linked to this room and added
        /// to Items.
        /// </summary>
        public bool PlaceItem(Item a_item)
        {
            if (a_item == null)
                return false;

            var tilespaceEnum = from tilespace in _tilespaces
                                where tilespace.Tile.Blocks == false &&
                                      tilespace.NorthTilespace != null &&
                                      tilespace.SouthTilespace != null &&
                                      tilespace.EastTilespace != null &&
                                      tilespace.WestTilespace != null
                                select tilespace;

            List<Tilespace> tilespaceList = new List<Tilespace>();

            foreach (var tilespace in tilespaceEnum)
            {
                var itemEnum = from item in Items
                               where item.PositionX == tilespace.PositionX &&
                                        item.PositionY == tilespace.PositionY &&
                                        item != a_item
                               select item;

                if (!itemEnum.Any())
                    tilespaceList.Add(tilespace);
            }

            if (!tilespaceList.Any())
                return false;

            Tilespace priorityTilespace = tilespaceList.PickRandom();

            a_item.PositionX = priorityTilespace.PositionX;
            a_item.PositionY = priorityTilespace.PositionY;
            a_item.Room = this;
            Items.Add(a_item);

            return true;
        }

        public CardinalDirection FindPath(int a_nStartX, int a_nStartY, int a_nTargetX, int a_nTargetY)
        {
            return CardinalDirection.North;
        }

        /// <summary>
        /// Refreshes every tilespace, its tile if present, and every item, then notifies
        /// HasMappedItems since the mapped state may have changed.
        /// </summary>
        public void UpdateVisual()
        {
            foreach (var tilespace in AllTilespaces)
            {
                tilespace.UpdateVisual();

                if (tilespace.Tile != null)
                    tilespace.Tile.UpdateVisual();
            }

            foreach (var item in Items)
                item.UpdateVisual();

            RaisePropertyChanged("HasMappedItems");
        }
        #endregion

        #region helper functions

        /// <summary>
        /// Clear reports a Reset with no OldItems, so the Reset branch is the only way cleared
        /// characters get unregistered.
        /// </summary>
        void OnCharacterCollectionChanged(object a_sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs a_args)
        {
            // reset turn provider when set is cleared
            if (a_args.Action == NotifyCollectionChangedAction.Reset)
            {
                _turnProvider.UnregisterAllCharacters();
            }

            // add turn provider character on add
            if (a_args.NewItems != null)
            {
                foreach (var newItem in a_args.NewItems.OfType<Character>())
                {
                    // Characters that arrive with no position are randomly placed before
                    // registration; if placement fails the character is still registered.
                    if (newItem.IsPositionSet == false)
                        PlaceCharacter(newItem);

                    _turnProvider.RegisterCharacter(newItem);
                }
            }

            // remove turn provider character on remove
            if (a_args.OldItems != null)
            {
                foreach (var oldItem in a_args.OldItems.OfType<Character>())
                    _turnProvider.UnregisterCharacter(oldItem);
            }
        }

        /// <summary>
        /// Unsubscribes before removing, so a removed player keeps no link to this room; the
        /// removal then unregisters it from the turn provider.
        /// </summary>
        void OnPlayerExitingRoom(object a_sender, ExitRoomEventArgs a_args)
        {
            var player = a_sender as Player;

            player.ExitingRoom -= OnPlayerExitingRoom;

            Characters.Remove(player);
        }

        /// <summary>
        /// Same pattern as player exit: the handler detaches itself and the removal unregisters the
        /// beast from turns.
        /// </summary>
        void OnBeastDie(object a_sender, EventArgs a_eventArgs)
        {
            var beast = a_sender as Beast;

            beast.Die -= OnBeastDie;

            Characters.Remove(beast);
        }
        #endregion

        #region shadow casting

        /// <summary>
        /// Clears every visibility flag so that only cells later passed to SetInFieldOfView are
        /// shown as visible.
        /// </summary>
        void IShadowCasterTarget.Reset()
        {
            foreach (var character in Characters)
                character.InFieldOfView = false;

            foreach (var item in Items)
                item.InFieldOfView = false;

            foreach (var tilespace in AllTilespaces)
                tilespace.InFieldOfView = false;
        }

        /// <summary>
        /// Marks the tilespace and every character and item standing on that cell; for coordinates
        /// outside the grid only the character and item lookups run.
        /// </summary>
        void IShadowCasterTarget.SetInFieldOfView(int a_nX, int a_nY)
        {
            Tilespace tilespace = GetTilespace(a_nX, a_nY);

            if (tilespace != null)
                tilespace.InFieldOfView = true;

            foreach (var character in GetCharacters(a_nX, a_nY))
                character.InFieldOfView = true;

            foreach (var item in GetItems(a_nX, a_nY))
                item.InFieldOfView = true;
        }

        /// <summary>
        /// Coordinates outside the grid or cells without a tile are treated as transparent.
        /// </summary>
        bool IShadowCasterTarget.GetIsOpaque(int a_nX, int a_nY)
        {
            Tile tile = GetTile(a_nX, a_nY);

            if (tile != null)
                return tile.IsOpaque;

            return false;
        }
        #endregion

        #region path finding

        /// <summary>
        /// Cells outside the grid are never traversable; inside it, traversal follows the
        /// tilespace's Blocks flag.
        /// </summary>
        bool IPathFinderEnvironment.NodeIsTraversable(int a_nX, int a_nY)
        {
            Tilespace tilespace = GetTilespace(a_nX, a_nY);

            if (tilespace == null)
                return false;

            return !tilespace.Blocks;
        }

        #endregion
    }
}
