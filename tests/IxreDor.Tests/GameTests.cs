/*
 * Exercises the game end to end through the shared Game.Current that App starts: each test builds
 * or takes a room with the Play helper, sends keys with Play.Press as a player would, and then
 * checks positions, sight, items, stats and the message log. Because every test drives the same
 * game, xUnit's "Game" collection keeps them from running in parallel. Helpers at the end place
 * items, find chests and turn step keys into compass directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using IxreDor.Models;
using IxreDor.Models.Characters;
using IxreDor.Models.Common;
using IxreDor.Models.GameData;
using IxreDor.Models.Items;
using IxreDor.Models.Items.ItemTypes;
using IxreDor.Models.Rooms;
using IxreDor.Models.Tiles;
using IxreDor.Models.TurnSystem;
using IxreDor.Views.Windows;
using SupplamentalCL.Silverlight.Interfaces;
using Xunit;

namespace IxreDor.Tests
{
	/// <summary>One test for each job of the game, through Game.Current as App starts it.</summary>
	[Collection("Game")]
	public class GameTests
	{
		[Fact]
		public void StartBuildsMapOneWithItsRoomsAndTheNextMapAhead()
		{
			Game game = Play.Game;
			var map = Play.FirstMap;

			Assert.NotNull(game.Player);
			Assert.Equal(1, map.Level);
			Assert.True(map.IsTopMap);
			// The top map has no up stair, so it has no starting space, while its down stair is
			// its ending space.
			Assert.Null(map.GetStartingSpace());
			Assert.NotNull(map.GetEndingSpace());

			var next = map.NextMap;
			Assert.NotNull(next);
			Assert.False(next.IsTopMap);
			// The stairs link both ways: the down stair jumps into the next map's start room, and
			// that map's up stair jumps back to this map.
			Assert.Same(next, map.GetEndingSpace().JumpLocation.Map);
			Assert.Same(next.StartCell.Room, map.GetEndingSpace().JumpLocation.Room);
			Assert.True(next.GetStartingSpace().IsUpStair);
			Assert.Same(map, next.GetStartingSpace().JumpLocation.Map);

			// Cells are walked row by row, with index i giving cell (i % Width, i / Width); on a
			// map 3 wide, i = 4 is cell (1,1).
			var rooms = Enumerable.Range(0, map.Width * map.Height).Select(i => map.GetCell(i % map.Width, i / map.Width).Room).ToArray();
			Assert.All(rooms, r => Assert.Contains(r.AllTilespaces, s => !s.Blocks));
			Assert.Single(rooms.SelectMany(r => r.Items).OfType<PaperMap>());
			// about one room in five gets a chest; more maps are built, as the game builds them, until one has
			var built = new List<IxreDor.Models.Maps.Map> { map, next };
			while (!built.Any(HasChest) && built.Count < 8) built.Add(game.Cartographer.CreateMap(game.Cartographer.CreateNext()));
			Assert.Contains(built, HasChest);

			// rooms get their beasts from the map's set as the player enters them
			var beasts = map.Beasts.CreateRandom(3, 1, map.Level).ToArray();
			// Three beasts were asked for, and each must come with a controller to take its turns.
			Assert.Equal(3, beasts.Length);
			Assert.All(beasts, b => Assert.NotNull(b.Controller));
		}

		[Fact]
		public void KeysMoveThePlayerAndWallsRefuseTheMoveKeepingTheTurn()
		{
			// In this arena the player starts at (2,2), and walls fill columns 0 and 4 and rows 0
			// and 4.
			Room room = Play.Arena(
				"#####",
				"#...#",
				"#.@.#",
				"#...#",
				"#####");
			var player = Play.Player;

			Play.Press(Key.D);
			Assert.Equal(3, player.PositionX);
			// From (3,2) a step east reaches the wall at x = 4, so the move is refused and the
			// player keeps the turn.
			Play.Press(Key.Right);
			Assert.Equal(3, player.PositionX);
			Assert.True(player.Controller.HasTurn);

			Play.Press(Key.NumPad7);
			Assert.Equal(2, player.PositionX);
			Assert.Equal(1, player.PositionY);
			// Z steps south-west from (2,1) to (1,2), and S steps south to (1,3).
			Play.Press(Key.Z);
			Play.Press(Key.S);
			Assert.Equal(1, player.PositionX);
			Assert.Equal(3, player.PositionY);

			// a move passes the turn to the beasts, and a refused one does not
			Beast rat = Play.AddBeast(room, "rat", 3, 1);
			// South of (1,3) is wall, so this move is refused and the rat at (3,1) gets no turn.
			Play.Press(Key.Down);
			Assert.Equal(3, rat.PositionX);
			Assert.Equal(1, rat.PositionY);
			Play.Press(Key.X);
			// X leaves the player at (1,3) but passes the turn, so the rat, 2 + 2 = 4 steps away,
			// moves to 3 steps away.
			Assert.Equal(3, Math.Abs(rat.PositionX - 1) + Math.Abs(rat.PositionY - 3));

			// a key whose only handler has left reaches no one
			Action<Key> handler = key => { };
			InputManager.Current.Subscribe(Key.Delete, handler);
			InputManager.Current.Unsubscribe(Key.Delete, handler);
			// Publishing a key after its only handler has unsubscribed must not throw.
			InputManager.Current.Publish(Key.Delete);
		}

		[Fact]
		public void OnlyTilesInSightAreLitAndSeenOnesAreRemembered()
		{
			Room room = Play.Arena(
				"###########",
				"#.........#",
				"#.@.#.....#",
				"#.........#",
				"###########");
			Beast rat = Play.AddBeast(room, "rat", 6, 2);
			Play.Game.UpdateVisual();

			// The pillar at (4,2) is itself in sight, but it shades (5,2) behind it, and with it
			// the rat at (6,2), whose opacity stays 0.
			Assert.True(room.GetTilespace(4, 2).InFieldOfView);
			Assert.False(room.GetTilespace(5, 2).InFieldOfView);
			Assert.True(room.GetTilespace(5, 2).Opacity < 1);
			// Looking past the pillar's corner, (5,1) is still in sight.
			Assert.True(room.GetTilespace(5, 1).InFieldOfView);
			Assert.False(rat.InFieldOfView);
			Assert.Equal(0, rat.Opacity);

			room.Characters.Remove(rat);
			Play.Press(Key.Up);
			// After Up the player is at (2,1), and seven steps east bring it to (9,1).
			for (int i = 0; i < 7; i++) Play.Press(Key.Right);
			Assert.Equal(9, Play.Player.PositionX);
			Assert.False(room.GetTilespace(2, 2).InFieldOfView);
			// 0.4 is the opacity of a tile that was seen before but is out of sight now.
			Assert.Equal(0.4, room.GetTilespace(2, 2).Opacity);
			Assert.Equal(1, room.GetTilespace(5, 2).Opacity);
		}

		[Fact]
		public void WalkingThroughAnOpeningEntersTheNeighbouringRoom()
		{
			// a map built as the game builds the next one, so that no room of it has been entered
			Game game = Play.Game;
			var map = game.Cartographer.CreateMap(game.Cartographer.CreateNext());
			var cell = map.CurrentCell;
			Assert.Same(map.StartCell, cell);
			game.Player.HealthPoints.Fill();
			Room room = cell.Room;
			// Each entry pairs a neighbouring cell with the row or column of tiles on that side of
			// the room and the key that steps out across it.
			var exits = new[]
			{
				Tuple.Create(cell.AdjacentNorth, room.AllTilespaces.Where(s => s.PositionY == 0), Key.Up),
				Tuple.Create(cell.AdjacentSouth, room.AllTilespaces.Where(s => s.PositionY == room.Height - 1), Key.Down),
				Tuple.Create(cell.AdjacentWest, room.AllTilespaces.Where(s => s.PositionX == 0), Key.Left),
				Tuple.Create(cell.AdjacentEast, room.AllTilespaces.Where(s => s.PositionX == room.Width - 1), Key.Right),
			};
			// The test picks the first side that has a neighbouring cell and an open tile on its
			// edge.
			var exit = exits.First(e => e.Item1 != null && e.Item2.Any(s => !s.Blocks));
			Tilespace edge = exit.Item2.First(s => !s.Blocks);

			game.JumpPlayer(new IxreDor.Models.Maps.MapLocation(map, room, edge));
			Play.WaitForPlayer();
			// Beasts are removed so that none stands in the way or takes the step's turn.
			foreach (var beast in room.Characters.OfType<Beast>().ToArray()) room.Characters.Remove(beast);
			Play.Press(exit.Item3);

			Assert.Same(exit.Item1, map.CurrentCell);
			Assert.Same(exit.Item1.Room, game.CurrentRoom);
			Assert.Contains(game.Player, game.CurrentRoom.Characters);
			Assert.DoesNotContain(game.Player, room.Characters);
			var arrival = game.CurrentRoom.GetTilespace(game.Player.PositionX, game.Player.PositionY);
			Assert.False(arrival.Blocks);
			Assert.True(arrival.InFieldOfView);
			// Leaving by one edge puts the player on the opposite edge of the new room: going
			// north from row 0 lands it on the bottom row.
			if (exit.Item3 == Key.Up) Assert.Equal(game.CurrentRoom.Height - 1, game.Player.PositionY);
			if (exit.Item3 == Key.Down) Assert.Equal(0, game.Player.PositionY);
			if (exit.Item3 == Key.Left) Assert.Equal(game.CurrentRoom.Width - 1, game.Player.PositionX);
			if (exit.Item3 == Key.Right) Assert.Equal(0, game.Player.PositionX);
		}

		[Fact]
		public void ABeastChasesThePlayerItSeesAndFleesWhenBadlyHurt()
		{
			Room room = Play.Arena(
				"#########",
				"#.......#",
				"#.@.....#",
				"#.......#",
				"#########");
			Beast rat = Play.AddBeast(room, "rat", 6, 2);

			// X passes the turn, and the rat, which sees the player at (2,2), steps from (6,2) to
			// (5,2).
			Play.Press(Key.X);
			Assert.Equal(5, rat.PositionX);
			Assert.Equal(2, rat.PositionY);

			// At 1 health point the rat turns away from the player, back to (6,2).
			rat.HealthPoints.Current = 1;
			Play.Press(Key.X);
			Assert.Equal(6, rat.PositionX);
		}

		[Fact]
		public void SlayingABeastGivesExperienceAndCoins()
		{
			Room room = Play.Arena(
				"#####",
				"#.@.#",
				"#####");
			var player = Play.Player;
			Beast rat = Play.AddBeast(room, "rat", 3, 1);
			rat.HealthPoints.Current = 1;
			// The values are recorded beforehand so that the gains can be checked against them.
			int nExperience = player.Experience, nCoins = player.Coins, nLevel = player.Level;

			// Moving east into the rat at (3,1) attacks it. Health is refilled before every press
			// so that the player outlasts the fight, and the loop is capped at 500 presses.
			for (int i = 0; i < 500 && !rat.IsDead; i++)
			{
				player.HealthPoints.Fill();
				Play.Press(Key.Right);
			}

			Assert.True(rat.IsDead);
			Assert.Empty(room.GetTilespace(3, 1).Characters.OfType<Beast>());
			Assert.Equal(3, player.PositionX);
			// The gain is the ceiling of ((L + 1)^3 - L^3) * 1.5 / L: at level 1 that is 7 * 1.5 =
			// 10.5, so 11, and at level 2 it is 19 * 1.5 / 2 = 14.25, so 15.
			int nGain = (int)Math.Ceiling((Math.Pow(nLevel + 1, 3) - Math.Pow(nLevel, 3)) * 1.5 * (1.0 / nLevel));
			Assert.Equal(nExperience + nGain, player.Experience);
			var messages = Play.Messages().Select(m => m.Text).ToList();
			Assert.Contains(messages, m => m.StartsWith(player.Name + " attacks Rat who takes") && m.EndsWith("kills Rat!"));
			// In "<name> has gained N gold coins!", the fourth word is N only while the player's
			// name is one word.
			string coins = messages.Last(m => m.StartsWith(player.Name + " has gained ") && m.EndsWith(" gold coins!"));
			Assert.Equal(nCoins + int.Parse(coins.Split(' ')[3]), player.Coins);
		}

		[Fact]
		public void SteppingOnASquarePicksUpCoinsItemsAndPaperMaps()
		{
			Room room = Play.Arena(
				"#######",
				"#.@...#",
				"#######");
			Game game = Play.Game;
			var player = Play.Player;
			var coins = game.ItemCatalog.CreateItem<Coins>("coins");
			coins.Count = 42;
			var bone = game.ItemCatalog.CreateItem<Item>("bone");
			var paperMap = game.ItemCatalog.CreatePaperMap(game.CurrentMap);
			// Coins lie at (3,1), the bone at (4,1) and the paper map at (5,1), so each of the
			// next three presses lands on one of them.
			Place(room, coins, 3, 1);
			Place(room, bone, 4, 1);
			Place(room, paperMap, 5, 1);
			int nCoins = player.Coins, nBones = player.Inventory.Where(i => i.Name == "Old Bone").Sum(i => i.InventoryQuantity);

			Play.Press(Key.Right);
			// The coins go into the Coins count and not into the inventory.
			Assert.Equal(nCoins + 42, player.Coins);
			Play.Press(Key.Right);
			Assert.Equal(nBones + 1, player.Inventory.Where(i => i.Name == "Old Bone").Sum(i => i.InventoryQuantity));
			// The Old Bone quantity grows by one, yet this bone object is not kept in the
			// inventory.
			Assert.DoesNotContain(bone, player.Inventory);
			Assert.False(game.CurrentMap.HasBeenMapped);
			Play.Press(Key.Right);
			// A paper map marks the current map as mapped and is not kept either.
			Assert.True(game.CurrentMap.HasBeenMapped);
			Assert.Empty(room.Items);
			Assert.DoesNotContain(player.Inventory, i => i is Coins || i is PaperMap);
		}

		[Fact]
		public void AChestOpensItsWindowAndEnterTakesAll()
		{
			Room room = Play.Arena(
				"#####",
				"#.@.#",
				"#####");
			Game game = Play.Game;
			var player = Play.Player;
			var chest = game.ItemCatalog.CreateItemContainer();
			// The test takes the chest's first item to be its coins and the rest to be items that
			// go into the inventory by name.
			Coins coins = (Coins)chest.Items[0];
			var contents = chest.Items.Skip(1).Select(i => i.Name).ToArray();
			Place(room, chest, 3, 1);
			int nCoins = player.Coins;

			Play.Press(Key.Right);
			// Stepping onto the chest both moves the player to (3,1) and opens the chest's window
			// for the next keys.
			var window = Assert.IsType<ItemContainerWindow>(ChildWindow.OpenWindow);
			Assert.Same(chest, window.Item);
			Assert.Equal(3, player.PositionX);

			// Enter in the open window takes everything and closes the window.
			Play.Press(Key.Enter);
			Assert.Null(ChildWindow.OpenWindow);
			Assert.Empty(chest.Items);
			Assert.Empty(room.Items);
			Assert.Equal(nCoins + coins.Count, player.Coins);
			Assert.All(contents, name => Assert.Contains(player.Inventory, i => i.Name == name));
		}

		[Fact]
		public void EquippedItemsChangeAttackAndDefenceAndWearDown()
		{
			Game game = Play.Game;
			var player = Play.Player;
			// Everything equipable is tossed first, so that the recorded minimums are the player's
			// own attack and defence.
			foreach (var item in player.EquipableItems.ToArray()) player.Toss(item);
			int nAttack = player.Attack.Minimum, nDefend = player.Defend.Minimum;
			player.Take(game.ItemCatalog.CreateItem<Weapon>("sword"));
			player.Take(game.ItemCatalog.CreateItem<Armor>("mail"));
			var sword = player.EquipableItems.OfType<Weapon>().Single();
			var mail = player.EquipableItems.OfType<Armor>().Single();

			int nSprites = player.PaperDoll.AllSprites.Count();
			player.Equip(sword);
			player.Equip(mail);
			// Each equipped item adds one sprite to the paper doll; a separate doll holding only
			// the sword has exactly one.
			Assert.Equal(nSprites + 2, player.PaperDoll.AllSprites.Count());
			Assert.Same(sword, player.RightHandItem);
			Assert.Same(mail, player.ChestArmor);
			var doll = new PaperDoll();
			doll.PaperDollComponents.Add(sword);
			Assert.Single(doll.AllSprites);
			Assert.Equal(nAttack + 2, player.Attack.Minimum);
			Assert.Equal(nDefend + 2, player.Defend.Minimum);

			// One registered attack takes the new sword from 50 to 49 durability.
			player.RegisterAttack(3, null);
			Assert.Equal(49, sword.Durability.Current);
			sword.Durability.Current = 1;
			// At 1 durability the next attack breaks the sword. It is unequipped and dropped from
			// the inventory, and its +2 leaves the attack.
			player.RegisterAttack(3, null);
			Assert.Null(player.RightHandItem);
			Assert.DoesNotContain(sword, player.Inventory);
			Assert.Equal(nAttack, player.Attack.Minimum);
			Assert.Contains(Play.Messages(), m => m.Text == "Player's Short Sword has broken.");

			player.Toss(mail);
			Assert.Null(player.ChestArmor);
			Assert.DoesNotContain(mail, player.Inventory);
			Assert.Equal(nDefend, player.Defend.Minimum);

			RangedStat less = new RangedStat(5, 10) - new RangedStat(1, 10);
			// The test expects 4 from any Random: 5 - 1, the difference of the two minimums.
			Assert.Equal(4, less.GetRandom(new Random()));
		}

		[Fact]
		public void TheDownStairLeadsToTheNextMapAndTheUpStairBack()
		{
			Game game = Play.Game;
			var map = Play.FirstMap;
			Tilespace down = map.GetEndingSpace();
			Room room = down.Room;
			// Index i and 7 - i are opposite steps: NumPad7 with NumPad3, Up with Down, NumPad9
			// with NumPad1, Left with Right.
			var step = new[] { Key.NumPad7, Key.Up, Key.NumPad9, Key.Left, Key.Right, Key.NumPad1, Key.Down, Key.NumPad3 };
			// This finds an open tile next to the down stair. If its south-east neighbour is open
			// (i = 0), the player starts there and NumPad7 steps north-west onto the stair.
			int nFrom = Enumerable.Range(0, 8).First(i => !down.GetNeighbor(Direction(step[7 - i])).Blocks);
			Tilespace from = down.GetNeighbor(Direction(step[7 - nFrom]));

			game.JumpPlayer(new IxreDor.Models.Maps.MapLocation(map, room, from));
			Play.WaitForPlayer();
			foreach (var beast in room.Characters.OfType<Beast>().ToArray()) room.Characters.Remove(beast);
			Play.Press(step[nFrom]);

			Assert.Same(map.NextMap, game.CurrentMap);
			Assert.Same(map.NextMap.StartCell.Room, game.CurrentRoom);
			Assert.True(game.CurrentRoom.GetTilespace(game.Player.PositionX, game.Player.PositionY).IsUpStair);
			// Going down builds the map after the next one as well.
			Assert.NotNull(map.NextMap.NextMap);

			Room upper = game.CurrentRoom;
			Tilespace up = upper.GetTilespace(game.Player.PositionX, game.Player.PositionY);
			foreach (var beast in upper.Characters.OfType<Beast>().ToArray()) upper.Characters.Remove(beast);
			// Beasts and items are cleared so that the step off the up stair is neither blocked
			// nor picked up.
			upper.Items.Clear();
			int nOff = Enumerable.Range(0, 8).First(i => !up.GetNeighbor(Direction(step[i])).Blocks);
			Play.Press(step[nOff]);
			foreach (var beast in upper.Characters.OfType<Beast>().ToArray()) upper.Characters.Remove(beast);
			// The opposite step brings the player back onto the up stair, which returns it to the
			// down stair's tile on the first map.
			Play.Press(step[7 - nOff]);

			Assert.Same(map, game.CurrentMap);
			Assert.Same(room, game.CurrentRoom);
			Assert.Equal(down.PositionX, game.Player.PositionX);
			Assert.Equal(down.PositionY, game.Player.PositionY);
		}

		[Fact]
		public void ThePlayerSurvivesASaveAndLoadByteRoundTrip()
		{
			Game game = Play.Game;
			var player = Play.Player;
			player.Take(game.ItemCatalog.CreateItem<Armor>("helmet"));
			player.Take(game.ItemCatalog.CreateItem<Item>("bone"));
			var helmet = player.EquipableItems.First(i => i.Name == "Leather Helmet");
			player.Equip(helmet);
			helmet.Durability.Current = 17;

			var loaded = game.CharacterCatalog.CreateRandom<Player>();
			// The bytes are loaded into a different, random player, so every field checked must
			// come from the bytes.
			loaded.FromBytes(player.ToBytes(), new GameStreamContext(game));

			Assert.Equal(player.Name, loaded.Name);
			Assert.Equal(player.Level, loaded.Level);
			Assert.Equal(player.Experience, loaded.Experience);
			Assert.Equal(player.NextLevelExperience, loaded.NextLevelExperience);
			Assert.Equal(player.Coins, loaded.Coins);
			Assert.Equal(player.Inventory.Select(i => i.Name), loaded.Inventory.Select(i => i.Name));
			Assert.Equal("Leather Helmet", loaded.HeadArmor.Name);
			Assert.Equal(17, loaded.HeadArmor.Durability.Current);
			Assert.False(loaded.ItemNotFoundOnLoad);
		}

		[Fact]
		public void TheMessageLogKeepsTheNewestSeven()
		{
			Game game = Play.Game;
			for (int i = 0; i < 9; i++) game.WriteMessage(GameMessageType.Info, "message {0}", i);

			var messages = game.GameMessages.Select(m => m.Text).ToArray();
			// Of nine messages the oldest two are dropped, so the log starts at "message 2".
			Assert.Equal(7, messages.Length);
			Assert.Equal("message 2", messages[0]);
			Assert.Equal("message 8", messages[6]);
		}

		private static bool HasChest(IxreDor.Models.Maps.Map a_map)
		{
			// True when any room of the map has an item container among its items.
			return Enumerable.Range(0, a_map.Width * a_map.Height).Any(i => a_map.GetCell(i % a_map.Width, i / a_map.Width).Room.Items.OfType<ItemContainer>().Any());
		}

		private static void Place(Room a_room, Item a_item, int a_nX, int a_nY)
		{
			// The item gets its position and room, and the room lists it, so both agree on where
			// the item lies.
			a_item.PositionX = a_nX;
			a_item.PositionY = a_nY;
			a_item.Room = a_room;
			a_room.Items.Add(a_item);
		}

		private static CardinalDirection Direction(Key a_key)
		{
			switch (a_key)
			{
				case Key.Up: return CardinalDirection.North;
				case Key.Down: return CardinalDirection.South;
				case Key.Left: return CardinalDirection.West;
				case Key.Right: return CardinalDirection.East;
				case Key.NumPad7: return CardinalDirection.NorthWest;
				case Key.NumPad9: return CardinalDirection.NorthEast;
				case Key.NumPad1: return CardinalDirection.SouthWest;
				// NumPad3, and any key not listed above, maps to south-east.
				default: return CardinalDirection.SouthEast;
			}
		}
	}
}
