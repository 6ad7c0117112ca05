// Stands in for the Silverlight host: starts the game as App does, routes each key as Shell does
// (to the open child window first, as Silverlight sends keys to it), and prints what the views would
// show. One System.Windows.Input.Key name a line on standard input; the line "Save" does what the
// start window's Save Player button does.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using IxreDor.Models;
using IxreDor.Models.Characters;
using IxreDor.Models.Common;

namespace IxreDor.Example
{
	public static class Program
	{
		private static readonly Queue<GameMessage> s_messages = new Queue<GameMessage>();

		/// <summary>The UI thread's queue: this thread is the UI thread.</summary>
		private static readonly Dispatcher s_dispatcher = new Dispatcher();

		public static void Main()
		{
			SynchronizationContext.SetSynchronizationContext(s_dispatcher);
			Game game = Game.Current;
			((INotifyCollectionChanged)game.GameMessages).CollectionChanged += OnGameMessagesChanged;
			game.Initialize();
			WaitForPlayer();
			PrintState(game);

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0) continue;
				Console.WriteLine("> " + line);
				if (line == "Save")
				{
					game.SavePlayer("Save");
					Console.WriteLine("Player saved.");
				}
				else if (Enum.GetNames(typeof(Key)).Contains(line))
				{
					Key key = (Key)Enum.Parse(typeof(Key), line);
					if (ChildWindow.OpenWindow != null) ChildWindow.OpenWindow.PressKey(key);
					else InputManager.Current.Publish(key);
					WaitForPlayer();
				}
				else
				{
					Console.WriteLine("'{0}' names no key; nothing changes.", line);
					continue;
				}
				PrintState(game);
			}
		}

		/// <summary>
		/// The beasts decide their turns in the background and finish them on the UI thread, as on
		/// Silverlight; a person waits for them before the next key, and so does this host (at most
		/// two seconds).
		/// </summary>
		private static void WaitForPlayer()
		{
			s_dispatcher.RunUntilIdle(2000);
		}

		private static void OnGameMessagesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add) s_messages.Enqueue((GameMessage)e.NewItems[0]);
		}

		private static void PrintState(Game a_game)
		{
			while (s_messages.Count > 0)
			{
				GameMessage message = s_messages.Dequeue();
				Console.WriteLine("  [{0}] {1}", message.Type, message.Text);
			}

			Player player = a_game.Player;
			var room = a_game.CurrentRoom;
			var map = a_game.CurrentMap;
			int nCell = Enumerable.Range(0, map.Width * map.Height).First(i => map.GetCell(i % map.Width, i / map.Width) == map.CurrentCell);
			Console.WriteLine("Map: {0} ({1}x{2} rooms{3}); room cell ({4},{5}), {6}x{7} tiles",
				map.MapName, map.Width, map.Height, map.HasBeenMapped ? ", mapped" : "",
				nCell % map.Width, nCell / map.Width, room.Width, room.Height);
			Console.WriteLine("{0}: position ({1},{2}), health {3}/{4}, level {5}, experience {6}/{7}, coins {8}",
				player.Name, player.PositionX, player.PositionY, player.HealthPoints.Current, player.HealthPoints.Maximum,
				player.Level, player.Experience, player.NextLevelExperience, player.Coins);
			Console.WriteLine("Inventory: {0}", string.Join(", ", player.Inventory.Select(i => i.Name + (i is IxreDor.Models.Items.ItemTypes.EquipableItem && player.IsEquipped((IxreDor.Models.Items.ItemTypes.EquipableItem)i) ? " (equipped)" : ""))));
			Console.WriteLine("Beasts in the room: {0}", string.Join(", ", room.Characters.OfType<Beast>().Select(b => string.Format("{0} L{1} at ({2},{3}){4}", b.Name, b.Level, b.PositionX, b.PositionY, b.InFieldOfView ? "" : " unseen"))));
			if (ChildWindow.OpenWindow != null)
				Console.WriteLine("Chest window open: {0} (Enter takes all, Delete closes)", string.Join(", ", ((IxreDor.Views.Windows.ItemContainerWindow)ChildWindow.OpenWindow).Item.Items.Select(i => i.Name)));
			Console.WriteLine(Draw(a_game));
		}

		/// <summary>The room as the room view shows it: what is in sight, and what was seen.</summary>
		private static string Draw(Game a_game)
		{
			var room = a_game.CurrentRoom;
			var text = new System.Text.StringBuilder();
			for (int y = 0; y < room.Height; y++)
			{
				for (int x = 0; x < room.Width; x++)
				{
					var space = room.GetTilespace(x, y);
					// In sight: 1, seen before: 0.4, mapped only: 0.2, unknown: 0 (Tilespace.GetOpacity).
					char c = space.Opacity == 0 ? ' ' : space.Blocks ? '#' : space.IsDownStair ? '>' : space.IsUpStair ? '<' : space.Opacity < 1 ? ',' : '.';
					if (space.Items.Any(i => i.Opacity > 0)) c = space.Items.Any(i => i is IxreDor.Models.Items.ItemTypes.ItemContainer) ? 'C' : '$';
					if (space.Characters.Any(b => b is Beast && b.InFieldOfView)) c = 'B';
					if (space.Characters.OfType<Player>().Any()) c = '@';
					text.Append(c);
				}
				text.AppendLine();
			}
			return text.ToString();
		}
	}
}
