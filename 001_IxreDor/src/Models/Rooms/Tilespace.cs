using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using IxreDor.Models.Characters;
using IxreDor.Models.GameData;
using IxreDor.Models.Items;
using IxreDor.Models.Tiles;
using SupplamentalCL.Silverlight.Interfaces;

namespace IxreDor.Models.Rooms
{
	/// <summary>
	/// One square of a room, linked to its four straight neighbours; the diagonals are reached
	/// through the north or south neighbour.
	/// </summary>
	[DebuggerDisplay("Tilespace ({PositionX}, {PositionY}) Blocks={Blocks}")]
	public class Tilespace : GameVisual, IPositional, IROPositional
	{
		/// <summary>
		/// Defines the room attribute for this <see cref="Tilespace"/>.
		/// </summary>
		private Room _room = null;

		/// <summary>
		/// Defines the tile attribute for this <see cref="Tilespace"/>.
		/// </summary>
		private Tile _tile = null;

		/// <summary>
		/// Defines the _nPositionX attribute for this <see cref="Tilespace"/>.
		/// </summary>
		private int _nPositionX = 0;

		/// <summary>
		/// Defines the _nPositionY attribute for this <see cref="Tilespace"/>.
		/// </summary>
		private int _nPositionY = 0;

		/// <summary>
		/// Defines the _northTilespace attribute for this <see cref="Tilespace"/>.
		/// </summary>
		private Tilespace _northTilespace = null;

		/// <summary>
		/// Defines the _southTilespace attribute for this <see cref="Tilespace"/>.
		/// </summary>
		private Tilespace _southTilespace = null;

		/// <summary>
		/// Defines the _eastTilespace attribute for this <see cref="Tilespace"/>.
		/// </summary>
		private Tilespace _eastTilespace = null;

		/// <summary>
		/// Defines the _westTilespace attribute for this <see cref="Tilespace"/>.
		/// </summary>
		private Tilespace _westTilespace = null;

		/// <summary>
		/// Defines the _bTraversalState attribute for this <see cref="Tilespace"/>.
		/// </summary>
		private bool _bTraversalState = true;

		/// <summary>
		/// Defines the _bHasBeenSeen attribute for this <see cref="Tilespace"/>.
		/// </summary>
		private bool _bHasBeenSeen = false;

		private Maps.MapLocation _jumpLocation = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="Tilespace"/> class.
		/// </summary>
		public Tilespace()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Tilespace"/> class.
		/// </summary>
		/// <param name="a_room">The a_room<see cref="Room"/></param>
		/// <param name="a_nPositionX">The a_nPositionX<see cref="int"/></param>
		/// <param name="a_nPositionY">The a_nPositionY<see cref="int"/></param>
		/// <param name="a_northTilespace">The a_northTilespace<see cref="Tilespace"/></param>
		/// <param name="a_westTilespace">The a_westTilespace<see cref="Tilespace"/></param>
		public Tilespace(Room a_room, int a_nPositionX, int a_nPositionY, Tilespace a_northTilespace
			, Tilespace a_westTilespace)
		{
			// Fields are set directly here, so no PropertyChanged is raised during construction.
			this._room = a_room;
			this._nPositionX = a_nPositionX;
			this._nPositionY = a_nPositionY;

			// Only north and west are passed in and the reverse links are set here, so squares
			// built row by row, west to east, end up fully linked.
			this._northTilespace = a_northTilespace;
			if (this._northTilespace != null)
				this._northTilespace.SouthTilespace = this;

			this._westTilespace = a_westTilespace;
			if (this._westTilespace != null)
				this._westTilespace.EastTilespace = this;
		}

		/// <summary>
		/// Gets or sets the Room
		/// </summary>
		public Room Room
		{
			get { return this._room; }
			private set
			{
				this._room = value;
				this.RaisePropertyChanged("Room");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether TraversalState
		/// </summary>
		public bool TraversalState
		{
			get { return this._bTraversalState; }
			set
			{
				this._bTraversalState = value;
				this.RaisePropertyChanged("TraversalState");
			}
		}

		/// <summary>
		/// Gets or sets the NorthTilespace
		/// </summary>
		public Tilespace NorthTilespace
		{
			get { return this._northTilespace; }
			private set
			{
				this._northTilespace = value;
				this.RaisePropertyChanged("NorthTilespace");
			}
		}

		/// <summary>
		/// Gets or sets the SouthTilespace
		/// </summary>
		public Tilespace SouthTilespace
		{
			get { return this._southTilespace; }
			private set
			{
				this._southTilespace = value;
				this.RaisePropertyChanged("SouthTilespace");
			}
		}

		/// <summary>
		/// Gets or sets the EastTilespace
		/// </summary>
		public Tilespace EastTilespace
		{
			get { return this._eastTilespace; }
			set
			{
				this._eastTilespace = value;
				this.RaisePropertyChanged("EastTilespace");
			}
		}

		/// <summary>
		/// Gets or sets the WestTilespace
		/// </summary>
		public Tilespace WestTilespace
		{
			get { return this._westTilespace; }
			set
			{
				this._westTilespace = value;
				this.RaisePropertyChanged("WestTilespace");
			}
		}

		/// <summary>
		/// Gets the NorthEastTilespace
		/// </summary>
		public Tilespace NorthEastTilespace
		{
			get
			{
				// Null when there is no north neighbour, or when that neighbour has no east
				// neighbour.
				if (this.NorthTilespace == null)
					return null;

				return this.NorthTilespace.EastTilespace;
			}
		}

		/// <summary>
		/// Gets the NorthWestTilespace
		/// </summary>
		public Tilespace NorthWestTilespace
		{
			get
			{
				if (this.NorthTilespace == null)
					return null;

				return this.NorthTilespace.WestTilespace;
			}
		}

		/// <summary>
		/// Gets the SouthEastTilespace
		/// </summary>
		public Tilespace SouthEastTilespace
		{
			get
			{
				if (this.SouthTilespace == null)
					return null;

				return this.SouthTilespace.EastTilespace;
			}
		}

		/// <summary>
		/// Gets the SouthWestTilespace
		/// </summary>
		public Tilespace SouthWestTilespace
		{
			get
			{
				if (this.SouthTilespace == null)
					return null;

				return this.SouthTilespace.WestTilespace;
			}
		}

		/// <summary>
		/// Gets or sets the position X
		/// </summary>
		public int PositionX
		{
			get { return this._nPositionX; }
			set
			{
				// Raises PropertyChanged only when the value actually changes.
				if (this._nPositionX != value)
				{
					this._nPositionX = value;
					this.RaisePropertyChanged("PositionX");
				}
			}
		}

		/// <summary>
		/// Gets or sets the position Y
		/// </summary>
		public int PositionY
		{
			get { return this._nPositionY; }
			set
			{
				if (this._nPositionY != value)
				{
					this._nPositionY = value;
					this.RaisePropertyChanged("PositionY");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Tile
		/// </summary>
		public Tile Tile
		{
			get { return this._tile; }
			set
			{
				this._tile = value;
				this.RaisePropertyChanged("Tile");
			}
		}

		/// <summary>
		/// Gets the Items
		/// </summary>
		public IEnumerable<Item> Items
		{
			get
			{
				// A square without a room has no items. Otherwise the filter is deferred and reads
				// the room's items each time it is enumerated.
				if (this.Room == null)
					return new Item[] { };

				return this.Room.Items.Where(item => item.PositionX == this.PositionX && item.PositionY == this.PositionY);
			}
		}

		/// <summary>
		/// Gets the Characters
		/// </summary>
		public IEnumerable<Character> Characters
		{
			get
			{
				if (this.Room == null)
					return new Character[] { };

				// Dead characters are left out, so a corpse never counts as occupying the square.
				return this.Room.Characters.Where(character => !character.IsDead && character.PositionX == this.PositionX
					&& character.PositionY == this.PositionY);
			}
		}

		/// <summary>
		/// Gets a value indicating whether Blocks
		/// </summary>
		public bool Blocks
		{
			get
			{
				// A square with no tile blocks, so unset squares act as walls.
				if (this.Tile == null)
					return true;

				return this.Tile.Blocks;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Tilespace"/> is a map exit tile.
		/// </summary>
		public bool IsMapExit
		{
			get
			{
				if (this.Tile == null)
					return false;

				return this.Tile.IsMapExit;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Tilespace"/> is an up stair tile.
		/// </summary>
		public bool IsUpStair
		{
			get
			{
				if (this.Tile == null)
					return false;

				return this.Tile.Type == TileType.UpStair;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Tilespace"/> is a down stair tile.
		/// </summary>
		public bool IsDownStair
		{
			get
			{
				if (this.Tile == null)
					return false;

				return this.Tile.Type == TileType.DownStair;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Tilespace"/> is a portal tile.
		/// </summary>
		public bool IsPortal
		{
			get
			{
				if (this.Tile == null)
					return false;

				return this.Tile.Type == TileType.Portal;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether InFieldOfView
		/// </summary>
		public override bool InFieldOfView
		{
			get
			{
				return base.InFieldOfView;
			}
			set
			{
				// Raises only on change. Once the square has been in view, _bHasBeenSeen stays
				// true, and nothing shown here resets it.
				if (base.InFieldOfView != value)
				{
					base.InFieldOfView = value;
					this.RaisePropertyChanged("InFieldOfView");

					if (base.InFieldOfView)
						this._bHasBeenSeen = true;
				}
			}
		}

		public Maps.MapLocation JumpLocation
		{
			get { return this._jumpLocation; }
			set
			{
				this._jumpLocation = value;
				this.RaisePropertyChanged("JumpLocation");
			}
		}

		/// <summary>
		/// The GetNeighbor
		/// </summary>
		/// <param name="a_direction">The a_direction<see cref="CardinalDirection"/></param>
		/// <returns>The <see cref="Tilespace"/></returns>
		public Tilespace GetNeighbor(CardinalDirection a_direction)
		{
			// None and any unlisted value return this square itself, not null.
			switch (a_direction)
			{
				case CardinalDirection.None:
					break;
				case CardinalDirection.North:
					return this.NorthTilespace;
				case CardinalDirection.South:
					return this.SouthTilespace;
				case CardinalDirection.East:
					return this.EastTilespace;
				case CardinalDirection.West:
					return this.WestTilespace;
				case CardinalDirection.NorthEast:
					return this.NorthEastTilespace;
				case CardinalDirection.NorthWest:
					return this.NorthWestTilespace;
				case CardinalDirection.SouthEast:
					return this.SouthEastTilespace;
				case CardinalDirection.SouthWest:
					return this.SouthWestTilespace;
				default:
					break;
			}

			return this;
		}

		protected override double GetOpacity()
		{
			// The levels are 1 when in view, 0.4 if seen before, 0.2 if only the room is mapped,
			// and 0 otherwise.
			if (this.InFieldOfView)
				return 1;

			if (this._bHasBeenSeen)
				return 0.4;

			if (this.Room.HasBeenMapped)
				return 0.2;

			return 0;
		}

		protected override double GetBlur()
		{
			// A mapped but never-seen square still gets the full blur of 10.
			if (this.InFieldOfView || this._bHasBeenSeen)
				return 0;

			return 10;
		}

		public override void Load(IGameDataProvider a_gamepartDefinition)
		{

		}
	}
}
