using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using IxreDor.Models;
using IxreDor.Models.Characters;
using IxreDor.Models.Common;
using IxreDor.Models.GameData;
using IxreDor.Models.Maps;
using IxreDor.Models.Rooms;
using IxreDor.Models.Rooms.Builders;
using IxreDor.Models.Tiles;
using Xunit;

namespace IxreDor.Tests
{
	/// <summary>The tests that share Game.Current and the other process-wide objects run one at a time.</summary>
	[CollectionDefinition("Game", DisableParallelization = true)]
	public class GameCollection
	{
	}

	/// <summary>The game started as App starts it, and the host's part: keys in, turns waited for.</summary>
	public static class Play
	{
		private static readonly object s_lock = new object();
		private static Map s_firstMap;

		/// <summary>
		/// The UI thread's queue, as on Silverlight: the beasts' background turns complete on the
		/// thread that presses the keys.
		/// </summary>
		private static readonly Dispatcher s_dispatcher = new Dispatcher();

		public static Game Game
		{
			get
			{
				lock (s_lock)
				{
					SynchronizationContext.SetSynchronizationContext(s_dispatcher);
					if (s_firstMap == null)
					{
						Game.Current.Initialize();
						s_firstMap = Game.Current.CurrentMap;
						WaitForPlayer();
					}
					return Game.Current;
				}
			}
		}

		/// <summary>Map 1 as Initialize built it.</summary>
		public static Map FirstMap
		{
			get { return Game == null ? null : s_firstMap; }
		}

		public static Player Player
		{
			get { return Game.Player; }
		}

		/// <summary>Sends a key as Shell does (or to the open child window), then waits for the beasts.</summary>
		public static void Press(Key a_key)
		{
			if (ChildWindow.OpenWindow != null) ChildWindow.OpenWindow.PressKey(a_key);
			else InputManager.Current.Publish(a_key);
			WaitForPlayer();
		}

		public static void WaitForPlayer()
		{
			Assert.True(s_dispatcher.RunUntilIdle(10000), "the beasts' turns never ended");
			Assert.True(Game.Current.Player.Controller.HasTurn || ChildWindow.OpenWindow != null, "the turn did not come back to the player");
		}

		public static Tile Tile(TileType a_type)
		{
			return Game.TileCatalog.CreateTileSet("Gray").CreateRandom(a_type);
		}

		/// <summary>
		/// Builds a one-room map through the map's own code, lays its tiles out as the rows say
		/// ('#' wall, '.' floor, '@' the player on floor, '&gt;' and '&lt;' stairs), with no beasts
		/// and no items, and jumps the player into it.
		/// </summary>
		public static Room Arena(params string[] a_rows)
		{
			Game game = Game;
			var map = new Map(1, 1, 1)
			{
				TestMode = true,
				Beasts = new CharacterSet<Beast>(new List<IGameDataProvider>(), GameObjectContainer.GetFactory<Beast>())
			};
			map.Randomize();
			map.Build(game.TileCatalog.CreateTileSet("Gray"), new RoomBuilder[] { new RectangleRoomBuilder(a_rows[0].Length, a_rows.Length) });
			map.NextMap = map;
			Room room = map.StartCell.Room;
			Assert.Equal(a_rows[0].Length, room.Width);
			Assert.Equal(a_rows.Length, room.Height);
			room.Items.Clear();

			Tilespace start = null;
			for (int y = 0; y < a_rows.Length; y++)
			{
				for (int x = 0; x < a_rows[y].Length; x++)
				{
					char c = a_rows[y][x];
					room.SetTile(Tile(c == '#' ? TileType.Wall : c == '>' ? TileType.DownStair : c == '<' ? TileType.UpStair : TileType.Floor), x, y);
					if (c == '@') start = room.GetTilespace(x, y);
				}
			}

			game.JumpPlayer(new MapLocation(map, room, start));
			WaitForPlayer();
			Assert.Same(room, game.CurrentRoom);
			Assert.DoesNotContain(room.Characters, c => c is Beast);
			return room;
		}

		/// <summary>A beast from the shipped data, standing where the test puts it, with full health.</summary>
		public static Beast AddBeast(Room a_room, string a_strID, int a_nX, int a_nY)
		{
			Beast beast = Game.CharacterCatalog.CreateCharacter<Beast>(a_strID);
			beast.Level = 1;
			beast.PositionX = a_nX;
			beast.PositionY = a_nY;
			a_room.Characters.Add(beast);
			return beast;
		}

		public static List<GameMessage> Messages()
		{
			return Game.GameMessages.ToList();
		}
	}
}
