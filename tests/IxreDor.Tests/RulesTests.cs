/*
 * Tests the game's rules and error paths: path finding, direction helpers, catalog failures,
 * level-bounded character sets, tile flags, map connectivity, experience and armour, turn order
 * and beasts on standby. Most tests go through Play.Game, which starts the shared Game.Current
 * once. The "Game" collection makes these tests run one at a time. Layout builds bare rooms
 * outside any map for the path-finding test, while Play.Arena runs a whole map through the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using IxreDor.Models;
using IxreDor.Models.Characters;
using IxreDor.Models.Common;
using IxreDor.Models.GameData;
using IxreDor.Models.Items;
using IxreDor.Models.Items.ItemTypes;
using IxreDor.Models.Maps;
using IxreDor.Models.Rooms;
using IxreDor.Models.Tiles;
using IxreDor.Models.TurnSystem;
using SupplamentalCL.Silverlight.Interfaces;
using Xunit;

namespace IxreDor.Tests
{
	/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
	[Collection("Game")]
	public class RulesTests
	{
		/// <summary>
		/// A bare position for the direction and path calls.
		/// </summary>
		private class At : IROPositional
		{
			public At(int a_nX, int a_nY) { PositionX = a_nX; PositionY = a_nY; }
			public int PositionX { get; set; }
			public int PositionY { get; set; }
		}

		/// <summary>
		/// Builds a room from text rows, with '#' as wall and any other character as floor;
		/// Play.Tile starts the game first if needed.
		/// </summary>
		private static Room Layout(params string[] a_rows)
		{
			var room = new Room(a_rows[0].Length, a_rows.Length);
			for (int y = 0; y < a_rows.Length; y++)
				for (int x = 0; x < a_rows[y].Length; x++)
					room.SetTile(Play.Tile(a_rows[y][x] == '#' ? TileType.Wall : TileType.Floor), x, y);
			return room;
		}

		[Fact]
		public void PathFinderLeadsRoundAWallAndAnswersNoneWhenWalledIn()
		{
			// A wall column at x 2 on rows 1 to 3 forces any path round through row 0 or row 4.
			Room room = Layout(
				".....",
				"..#..",
				"..#..",
				"..#..",
				".....");
			var finder = new PathFinder(room, false);
			var at = new At(1, 0);
			// The shortest cardinal route from (1,0) to (4,2) takes 5 steps, and the loop allows
			// 6; each step must be cardinal and land on a tile that doesn't block.
			for (int i = 0; i < 6 && !(at.PositionX == 4 && at.PositionY == 2); i++)
			{
				CardinalDirection direction = finder.FindNextDirection(at, new At(4, 2));
				Assert.Contains(direction, new[] { CardinalDirection.North, CardinalDirection.South, CardinalDirection.East, CardinalDirection.West });
				Tilespace next = room.GetTilespace(at.PositionX, at.PositionY).GetNeighbor(direction);
				Assert.False(next.Blocks);
				at = new At(next.PositionX, next.PositionY);
			}
			Assert.Equal(4, at.PositionX);
			Assert.Equal(2, at.PositionY);

			Room closed = Layout(
				".#...",
				"##...",
				".....");
			// (0,0) is closed in by walls at (1,0), (0,1) and (1,1), so no direction is given.
			Assert.Equal(CardinalDirection.None, new PathFinder(closed, false).FindNextDirection(new At(0, 0), new At(4, 2)));
			// With diagonals allowed on an open 3 × 3 room, the first step from (0,0) to (2,2) is
			// SouthEast.
			Assert.Equal(CardinalDirection.SouthEast, new PathFinder(Layout("...", "...", "..."), true).FindNextDirection(0, 0, 2, 2));
		}

		[Fact]
		public void CardinalTurnsStepNinetyDegreesOrFortyFiveWithDiagonals()
		{
			Assert.Equal(CardinalDirection.East, CardinalDirection.North.GetNextCW(false));
			// Without diagonals a turn is 90 degrees; with them it is 45.
			Assert.Equal(CardinalDirection.NorthEast, CardinalDirection.North.GetNextCW(true));
			Assert.Equal(CardinalDirection.South, CardinalDirection.West.GetNextCCW(false));
			Assert.Equal(CardinalDirection.SouthWest, CardinalDirection.West.GetNextCCW(true));
			// From a diagonal, a turn without diagonals lands on the next cardinal point
			// clockwise.
			Assert.Equal(CardinalDirection.East, CardinalDirection.NorthEast.GetNextCW(false));
			Assert.Equal(CardinalDirection.None, CardinalDirection.None.GetNextCCW(true));
			Assert.Equal(CardinalDirection.SouthWest, CardinalDirection.NorthEast.GetOpposite());

			var origin = new At(5, 5);
			// Positive y points south: an offset of (1, 4) gives South.
			Assert.Equal(CardinalDirection.South, origin.GetDirectionTo(new At(6, 9), false));
			// An even offset of (3, 3) gives the diagonal.
			Assert.Equal(CardinalDirection.SouthEast, origin.GetDirectionTo(new At(8, 8), true));
			// An offset of (−5, −1) stays West even with diagonals allowed.
			Assert.Equal(CardinalDirection.West, origin.GetDirectionTo(new At(0, 4), true));
			Assert.Equal(CardinalDirection.NorthWest, origin.GetDirectDirectionTo(new At(4, 4)));
			// Here only the neighbouring tile (4,4) gets a direction; (7,5), two steps east, and
			// the origin itself get None.
			Assert.Equal(CardinalDirection.None, origin.GetDirectDirectionTo(new At(7, 5)));
			Assert.Equal(CardinalDirection.None, origin.GetDirectDirectionTo(origin));
		}

		[Fact]
		public void CatalogsRefuseDataTheyCannotRead()
		{
			Game game = Play.Game;
			Assembly tests = typeof(RulesTests).Assembly;
			// The test assembly holds no game data the catalogs can read, so both calls throw.
			Assert.ThrowsAny<Exception>(() => AssemblyGameDataProvider.FromAssemblyResource(tests, "Characters.gamedata"));
			Assert.ThrowsAny<Exception>(() => new CharacterCatalog().SearchAssembly(tests));

			var unknown = new AssemblyGameDataProvider("Items", XElement.Parse("<item id=\"x\" type=\"IxreDor.Models.Items.Nothing\" />"), tests, "IxreDor.Tests.Data");
			// A type name that resolves to no class cannot be built.
			Assert.Throws<InvalidOperationException>(() => GameObjectContainer.CreateObject(unknown));
			Assert.Throws<InvalidOperationException>(() => GameObjectContainer.CreateObject("no-such-id"));
			Assert.Throws<InvalidOperationException>(() => game.CharacterCatalog.CreateCharacter<Beast>("no-such-id"));
			Assert.Throws<InvalidOperationException>(() => game.ItemCatalog.CreateItem<Item>("no-such-id"));
			// A Cartographer not yet set up throws exactly Exception on CreateNext.
			Assert.Throws<Exception>(() => new Cartographer().CreateNext());
		}

		[Fact]
		public void CharacterSetsKeepToTheLevelWindow()
		{
			Game game = Play.Game;
			var deep = game.CharacterCatalog.CreateRandomSet<Beast>(25, 6).CreateRandom(6, 4, 25).ToList();
			Assert.Equal(6, deep.Count);
			// Every beast drawn here is a Skeleton, with levels between 2 and 29.
			Assert.All(deep, b => Assert.Equal("Skeleton", b.Name));
			Assert.All(deep, b => Assert.InRange(b.Level, 2, 29));

			var first = game.CharacterCatalog.CreateRandomSet<Beast>(1, 6);
			var names = Enumerable.Range(0, 60).SelectMany(i => first.CreateRandom(1, 1, 1)).Select(b => b.Name).Distinct().OrderBy(n => n);
			// Sixty draws from the level-1 set yield exactly Rat and Skeleton.
			Assert.Equal(new[] { "Rat", "Skeleton" }, names);
			Assert.All(first.CreateRandom(20, 1, 1), b => Assert.Equal(1, b.Level));
			// The catalog holds no plain Character, so the draw is null.
			Assert.Null(game.CharacterCatalog.CreateRandom<Character>());
		}

		[Fact]
		public void TilesBlockAndLeadOutByTheirType()
		{
			Assert.False(Play.Tile(TileType.Floor).Blocks);
			Assert.False(Play.Tile(TileType.Floor).IsMapExit);
			Assert.True(Play.Tile(TileType.Wall).Blocks);
			Assert.True(Play.Tile(TileType.Wall).IsOpaque);
			Assert.False(Play.Tile(TileType.UpStair).Blocks);
			Assert.True(Play.Tile(TileType.UpStair).IsMapExit);
			Assert.True(Play.Tile(TileType.DownStair).IsMapExit);
			Assert.Equal(64, Play.Tile(TileType.Floor).FloorImage.Source.PixelWidth);
			var unread = new IxreDor.Models.Graphics.Sprite(typeof(Game).Assembly.GetManifestResourceStream("IxreDor.src.Data.Sprites.bone.png"));
			// A sprite read from a resource stream keeps its 64-pixel width through Clone.
			Assert.Equal(64, unread.Clone().Source.PixelWidth);
		}

		[Fact]
		public void EveryRoomOfAMapIsReachableThroughItsOpenings()
		{
			// Uses map 1 as Initialize built it, before Arena replaces the current map.
			var map = Play.FirstMap;
			var reached = new HashSet<MapCell> { map.StartCell };
			var todo = new Queue<MapCell>(reached);
			while (todo.Count > 0)
			{
				MapCell cell = todo.Dequeue();
				var open = new[] { cell.NorthIsOpen ? cell.AdjacentNorth : null, cell.SouthIsOpen ? cell.AdjacentSouth : null, cell.EastIsOpen ? cell.AdjacentEast : null, cell.WestIsOpen ? cell.AdjacentWest : null };
				// HashSet.Add is false for a cell already seen, so each cell is queued once.
				foreach (MapCell next in open.Where(c => c != null && reached.Add(c))) todo.Enqueue(next);
			}
			// All Width × Height cells are reached, so no room is cut off from the start.
			Assert.Equal(map.Width * map.Height, reached.Count);
			Assert.Contains(map.EndCell, reached);
		}

		[Fact]
		public void ExperienceRaisesTheLevelAndArmourBreaksAfterItsLastDefence()
		{
			Game game = Play.Game;
			Player player = game.CharacterCatalog.CreateRandom<Player>();
			Assert.Equal(1, player.Level);
			Assert.Equal(120, player.NextLevelExperience);
			Beast rat = game.CharacterCatalog.CreateCharacter<Beast>("rat");
			rat.Level = 1;
			player.RegisterWin(rat, new Winnings(player, rat) { Coins = 5 });
			// A level-1 rat gives 11 experience, and the winnings add their 5 coins.
			Assert.Equal(11, player.Experience);
			Assert.Equal(5, player.Coins);
			Assert.Equal(1, player.Level);

			rat.Level = 12;
			player.RegisterWin(rat, new Winnings(player, rat));
			Assert.Equal(137, player.Experience);
			// A level-12 rat adds 126, for 137 in all; that passes 120, so the level rises to 2
			// and the next threshold becomes 405.
			Assert.Equal(2, player.Level);
			Assert.Equal(405, player.NextLevelExperience);
			Assert.Contains(game.GameMessages, m => m.Type == GameMessageType.PlayerInformation && m.Text == player.Name + " has gained a level and is now at level 2!");

			player.Take(game.ItemCatalog.CreateItem<Armor>("boots"));
			player.Take(game.ItemCatalog.CreateItem<Armor>("gloves"));
			var boots = player.EquipableItems.First(i => i.Name == "Boots");
			var gloves = player.EquipableItems.First(i => i.Name == "Gloves");
			player.Equip(boots);
			player.Equip(gloves);
			boots.Durability.Current = 1;
			player.RegisterDefence(30, rat);
			// The 30 points of damage leave 70 health.
			Assert.Equal(70, player.HealthPoints.Current);
			Assert.Null(player.FeetArmor);
			Assert.DoesNotContain(boots, player.Inventory);
			Assert.Same(gloves, player.HandsArmor);
			// Boots at durability 1 break, leave their slot and the inventory, while the gloves
			// drop to 29.
			Assert.Equal(29, gloves.Durability.Current);
		}

		[Fact]
		public void FasterCharactersGetMoreTurnsEachRound()
		{
			Game game = Play.Game;
			Beast slow = game.CharacterCatalog.CreateCharacter<Beast>("rat");
			Beast fast = game.CharacterCatalog.CreateCharacter<Beast>("goblin");
			slow.Level = 1;
			fast.Level = 11;
			// The null entry is accepted without breaking the rotation.
			var turns = new TurnCollection<Character> { slow, null, fast };

			var order = Enumerable.Range(0, 6).Select(i => turns.BeginNextTurn().Name).ToList();
			Assert.Equal(2, order.Count(n => n == "Rat"));
			// The level-11 goblin gets 4 of 6 turns and the level-1 rat 2.
			Assert.Equal(4, order.Count(n => n == "Goblin"));

			slow.Controller = null;
			slow.HealthPoints.Current = 0;
			Assert.True(slow.IsDead);
			// With no controller and no health, the rat drops out and the goblin takes each turn.
			Assert.All(Enumerable.Range(0, 4).Select(i => turns.BeginNextTurn()), c => Assert.Same(fast, c));
		}

		[Fact]
		public void ABeastThatSeesNoEnemyGuardsOrWanders()
		{
			// A wall column at x 3 stands between the player and both beasts.
			Room room = Play.Arena(
				"#########",
				"#@.#....#",
				"#..#....#",
				"#########");
			Beast guard = Play.AddBeast(room, "skeleton", 7, 2);
			Beast wanderer = Play.AddBeast(room, "rat", 5, 1);
			Assert.Equal(IxreDor.Models.Characters.Controllers.Proclivity.Guard, guard.StandbyProclivity);
			Assert.Equal(IxreDor.Models.Characters.Controllers.Proclivity.Wander, wanderer.StandbyProclivity);

			bool bWandered = false;
			for (int i = 0; i < 10 && !bWandered; i++)
			{
				Play.Press(System.Windows.Input.Key.X);
				Assert.Equal(7, guard.PositionX);
				Assert.Equal(2, guard.PositionY);
				// Each press lets the beasts act through Play.Press; the guard never moves, while
				// the wanderer must move within 10 presses.
				bWandered = wanderer.PositionX != 5 || wanderer.PositionY != 1;
			}
			Assert.True(bWandered);
		}
	}
}
