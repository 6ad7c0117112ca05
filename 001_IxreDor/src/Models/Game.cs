/*
 * Holds the one running game: the player, the current map and room, the tile, character and item
 * catalogs, the map generator and a timed message queue. Game.Current builds it on first access.
 * The constructor fills the catalogs from this assembly, creates a random player, overlays any
 * save stored under "Save" and registers room builders. Initialize must then be called to generate
 * the first map and place the player. Moving between rooms goes through SetCurrentRoom, and
 * OnPlayerExitingRoom converts the player's position into the next room's coordinates.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IxreDor.Models.Maps;
using IxreDor.Models.Tiles;
using SupplamentalCL.Silverlight;
using SupplamentalCL.Silverlight.Interfaces;
using SupplamentalCL.Silverlight.Linq;
using SupplamentalCL.Silverlight.Practices;
using IxreDor.Models.Characters;
using IxreDor.Models.Rooms;
using IxreDor.Models.Characters.Controllers;
using IxreDor.Models.Rooms.Builders;
using SilverlightShadowCasting;
using IxreDor.Models.Items;
using IxreDor.Models.GameData;

namespace IxreDor.Models
{
	public class Game : BindableBase
	{
		//--------------------------------------------------
		#region << Serialization >>

		[OnConstruct]
		private void OnConstructPersistence()
		{
			// Stores the executing assembly's version straight into the backing field, skipping
			// the setter's change notification. The constructor calls this method as well as the
			// [OnConstruct] attribute marking it.
			System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
			System.Reflection.AssemblyName name = new System.Reflection.AssemblyName(asm.FullName);
			_version = name.Version;
		}

		#endregion

		//--------------------------------------------------
		#region << Private Constructors >>

		private Game()
		{
			OnConstructPersistence();

			var asm = System.Reflection.Assembly.GetExecutingAssembly();
			_tilesetCatalog.SearchAssembly(asm);
			_characterCatalog.SearchAssembly(asm);
			_itemCatalog.SearchAssembly(asm);

			// The player must exist before LoadPlayer, which fills it in place from saved bytes.
			// Without a save file the random player stays as it is.
			Player = _characterCatalog.CreateRandom<Player>();
			LoadPlayer("Save");
			// Assigned after loading, so whatever the save restored, the player ends up driven by
			// an InputController.
			Player.Controller = new InputController();
			Player.ExitingRoom += this.OnPlayerExitingRoom;

			Cartographer.TilesetCatalog = _tilesetCatalog;
			Cartographer.CharacterCatalog = _characterCatalog;
			Cartographer.ItemCatalog = _itemCatalog;
			// The maze builder is registered with 3f, against 1f for the other two.
			Cartographer.RegisterRoomBuilder<RectangleRoomBuilder>(1f);
			Cartographer.RegisterRoomBuilder<MazeRoomBuilder>(3f);
			Cartographer.RegisterRoomBuilder<CavernRoomBuilder>(1f);
		}

		#endregion

		//--------------------------------------------------
		#region << Initialization >>

		public void Initialize()
		{
			CreateGameMap();
		}

		private void CreateGameMap()
		{
			MapCreationContext context = Cartographer.CreateNext();
			CurrentMap = Cartographer.CreateMap(context);
			Cartographer.CreateMap(Cartographer.CreateNext()); // get the next map created in advance

			// The room becomes current, with its turns started, before the player is placed in it.
			Room start = CurrentMap.StartCell.Room;
			SetCurrentRoom(start);
			start.PlaceCharacter(Player);
		}

		private void CreateTestMap()
		{
				// Test setup with shadow casting off, so UpdateVisual marks every tilespace
				// visible. The map is a single cell holding one 9 by 9 rectangular room with a
				// random beast set, and the player starts at (2, 4).
				_shadowCast = false;
				if (!_tilesetCatalog.GroupNames.Any()) throw new Exception("## Cartographer cannot create a map without any registered tile-sets!");

				TileSet tileset = _tilesetCatalog.CreateTileSet("Gray");
				int nLevel = 1, nWidth = 1, nHeight = 1;
				MapCreationContext concept = new MapCreationContext
				{
					TestMode = true,
					Level = nLevel,
					Name = "Level " + nLevel,
					Width = nWidth,
					Height = nHeight,
					Tileset = tileset,
					Beasts = CharacterCatalog.CreateRandomSet<Beast>(nLevel, 6)
				};
				concept.RoomBuilders = new RectangleRoomBuilder[]{ new RectangleRoomBuilder(9, 9) };

				CurrentMap = Cartographer.CreateMap(concept);
				Room start = CurrentMap.StartCell.Room;
				SetCurrentRoom(start);
				start.PlaceCharacter(Player, 2, 4);
		}	

		#endregion

		//--------------------------------------------------
		#region << View state >>

		private Version _version = null;

		public Version Version
		{
			get { return _version; }
			private set { _version = value; RaisePropertyChanged("Version"); }
		}

		public void SavePlayer(string a_strKey)
		{
			using (System.IO.IsolatedStorage.IsolatedStorageFile iso = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication())
			{
				if (!iso.DirectoryExists("Players")) iso.CreateDirectory("Players");
				// FileMode.Create replaces any earlier save under the same key, in
				// Players\<key>.player.
				using (System.IO.IsolatedStorage.IsolatedStorageFileStream stream = iso.OpenFile("Players\\" + a_strKey + ".player",  System.IO.FileMode.Create))
				{
					byte[] buffer = Player.ToBytes();
					stream.Write(buffer, 0, buffer.Length);
				}
			}
		}

		public void LoadPlayer(string a_strKey)
		{
			using (System.IO.IsolatedStorage.IsolatedStorageFile iso = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication())
			{
				// A missing save is not an error, and the player is left untouched.
				if (!iso.FileExists("Players\\" + a_strKey + ".player")) return;
				using (System.IO.IsolatedStorage.IsolatedStorageFileStream stream = iso.OpenFile("Players\\" + a_strKey + ".player",  System.IO.FileMode.Open))
				{
					byte[] buffer = new byte[stream.Length];
					stream.Read(buffer, 0, (int)stream.Length);
					Player.FromBytes(buffer, new GameStreamContext(this));
				}
			}	
		}

		private bool _shadowCast = true;
		private Cartographer _cartographer = new Cartographer();
		public Cartographer Cartographer
		{
			get { return _cartographer; } 
			private set { _cartographer = value; RaisePropertyChanged("Cartographer"); }
		}
		private TileCatalog _tilesetCatalog = new TileCatalog();
		public TileCatalog TileCatalog
		{
			get { return _tilesetCatalog; }
		}
		private CharacterCatalog _characterCatalog = new CharacterCatalog();
		public CharacterCatalog CharacterCatalog
		{
			get { return _characterCatalog; }
		}
		private ItemCatalog _itemCatalog = new ItemCatalog();
		public ItemCatalog ItemCatalog
		{
			get { return _itemCatalog; }
		}
		public Player Player
		{
			get { return _player; }
			private set { _player = value; RaisePropertyChanged("Player"); }
		}
		public Models.TurnSystem.IStats PlayerStats
		{
			get { return Player; }
		}
		public TimeoutQueue<GameMessage> GameMessages
		{
			get { return _gameMessageQueue; }
		}
		public Map CurrentMap
		{
			get { return _currentMap; }
			private set { _currentMap = value; RaisePropertyChanged("CurrentMap"); }
		}
		public Room CurrentRoom
		{
			get { return _currentRoom; }
			private set { _currentRoom = value; RaisePropertyChanged("CurrentRoom"); }
		}
		private Player _player = null;
		private Map _currentMap = null;
		private Room _currentRoom = null;
		private TimeoutQueue<GameMessage> _gameMessageQueue = new TimeoutQueue<GameMessage>(TimeSpan.FromSeconds(10), 7);

		#endregion

		//--------------------------------------------------
		#region << View Actions >>

		public void WriteMessage(GameMessageType a_messageType, string a_strMessageText, params object[] a_params)
		{
			// string.Format runs even with no parameters, so literal braces in the text must be
			// doubled or it throws FormatException.
			_gameMessageQueue.Push(new GameMessage(a_messageType, string.Format(a_strMessageText, a_params)));
		}

		//--------------------------------------------------
		#endregion
		//--------------------------------------------------
		#region << Logic >>

		public static Game Current
		{
			get
			{
				// Created lazily on the first read, and that first read runs the whole
				// constructor, including the load from storage.
				if (s_current == null) s_current = new Game();
				return s_current;
			}
		}
		private static Game s_current = null;

		#endregion

		//--------------------------------------------------
		#region << Actions >>

		public void UpdateVisual()
		{
			if (CurrentRoom != null)
			{
				if (_shadowCast)
				{
					// The player's view distance is truncated to whole tiles for the shadow
					// caster, and the beasts then refresh their own visuals.
					ShadowCaster.ComputeFieldOfView(CurrentRoom, Player, (int)Player.ViewDistance);

					foreach (var beast in CurrentRoom.Characters.OfType<Beast>())
					{
						beast.UpdateVisual();
					}
				}
				else
				{
					// Without shadow casting every tilespace is marked in view and the room
					// redraws itself.
					CurrentRoom.AllTilespaces.Do(i => i.InFieldOfView = true);
					CurrentRoom.UpdateVisual();
				}
			}
			if (CurrentMap != null)
			{
				CurrentMap.UpdateVisual();
			}
			Player.UpdateVisual();
		}

		public void JumpPlayer(MapLocation a_location)
		{
			// The map is switched first so that the room and position which follow belong to it.
			CurrentMap = a_location.Map;
			SetCurrentRoom(a_location.Room);
			Player.SetPosition(a_location);

			// create the next map in advance
			if (CurrentMap.NextMap == null) Cartographer.CreateMap(Cartographer.CreateNext());

			UpdateVisual();
		}

		private void SetCurrentRoom(Room a_room)
		{
			// Order matters: the old room stops its turns before it is replaced, and the player
			// enters the new room before its turns begin. The null check covers the very first
			// room.
			if (CurrentRoom != null) CurrentRoom.EndTurns();
			CurrentRoom = a_room;
			CurrentRoom.EnterPlayer(Player);
			CurrentRoom.BeginTurns();
		}

		#endregion

		//--------------------------------------------------
		#region << Event Handlers >>

		private void OnPlayerExitingRoom(object sender, ExitRoomEventArgs e)
		{
			switch(e.Direction)
			{
				// Any direction other than the four handled ones is treated as North.
				case CardinalDirection.North:
				default:
				{
					// The old room's offset on the exit side is removed, then, after
					// SetCurrentRoom swaps CurrentRoom, the new room's offset on the facing side
					// is added. For example, X 5 leaving a room whose NorthBoundaryOffset is 3
					// gives 2, and a next room with SouthBoundaryOffset 1 turns that into 3.
					Player.PositionX -= CurrentRoom.NorthBoundaryOffset;
					CurrentMap.MoveCurrentNorth();
					SetCurrentRoom(CurrentMap.CurrentCell.Room);
					Player.PositionX += CurrentRoom.SouthBoundaryOffset;
					// The player enters through the new room's south side, so it lands on the
					// bottom row.
					Player.PositionY = CurrentRoom.Height - 1;
					break;
				}
				case CardinalDirection.South:
				{
					Player.PositionX -= CurrentRoom.SouthBoundaryOffset;
					CurrentMap.MoveCurrentSouth();
					SetCurrentRoom(CurrentMap.CurrentCell.Room);
					Player.PositionX += CurrentRoom.NorthBoundaryOffset;
					Player.PositionY = 0;
					break;
				}
				case CardinalDirection.East:
				{
					// East and west exits adjust Y instead of X, then put the player on the first
					// or last column.
					Player.PositionY -= CurrentRoom.EastBoundaryOffset;
					CurrentMap.MoveCurrentEast();
					SetCurrentRoom(CurrentMap.CurrentCell.Room);
					Player.PositionY += CurrentRoom.WestBoundaryOffset;
					Player.PositionX = 0;
					break;
				}
				case CardinalDirection.West:
				{
					Player.PositionY -= CurrentRoom.WestBoundaryOffset;
					CurrentMap.MoveCurrentWest();
					SetCurrentRoom(CurrentMap.CurrentCell.Room);
					Player.PositionY += CurrentRoom.EastBoundaryOffset;
					Player.PositionX = CurrentRoom.Width - 1;
					break;
				}
			}
		}

		#endregion

	}
}
