/*
 * Shows an item container in a child window and moves its items to the player, either one at a
 * time by clicking an item or all at once with Enter or the take-all button. Setting Item makes
 * the container the window's DataContext, so the view binds to it, while Player receives each
 * taken item through Take. Setting DialogResult closes the window, and closing asks the current
 * game to redraw.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using IxreDor.Models;
using IxreDor.Models.Items;
using IxreDor.Models.Characters;
using IxreDor.Models.Items.ItemTypes;
using Key = System.Windows.Input.Key;

namespace IxreDor.Views.Windows
{
	public partial class ItemContainerWindow : ChildWindow
	{
		#region DependencyProperties
		public static readonly DependencyProperty ItemProperty =
			DependencyProperty.Register(
				"Item",
				typeof(ItemContainer),
				typeof(ItemContainerWindow),
				new PropertyMetadata(null, OnItemPropertyChanged));

		public static readonly DependencyProperty PlayerProperty =
			DependencyProperty.Register(
				"Player",
				typeof(Player),
				typeof(ItemContainerWindow),
				new PropertyMetadata(null, OnPlayerPropertyChanged));
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the ItemContainerWindow class.
		/// </summary>
		public ItemContainerWindow()
		{
			this.InitializeComponent();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the container
		/// </summary>
		public ItemContainer Item
		{
			get { return this.GetValue(ItemProperty) as ItemContainer; }
			set { this.SetValue(ItemProperty, value); }
		}

		/// <summary>
		/// Gets or sets the player
		/// </summary>
		public Player Player
		{
			get { return this.GetValue(PlayerProperty) as Player; }
			set { this.SetValue(PlayerProperty, value); }
		}
		#endregion

		#region Event Handlers
		private void TakeAllItems()
		{
			// Looping over an array copy lets the loop remove each item from Items without
			// changing the sequence being enumerated.
			foreach (Item item in this.Item.Items.ToArray())
			{
				this.Player.Take(item);
				this.Item.Items.Remove(item);
			}

			// Closes the window even when the container held nothing to take.
			this.DialogResult = true;
		}
		#endregion

		#region UI Event Handlers
		private void OnItemMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// We use the datacontext just in case, rather
			// than relying upon the Sender to have the
			// proper value.
			FrameworkElement element = sender as FrameworkElement;
			if (element == null)
				return;

			// Only elements whose DataContext is an Item count; clicks on anything else are
			// ignored.
			Item item = element.DataContext as Item;
			if (item != null)
			{
				this.Item.Items.Remove(item);
				this.Player.Take(item);

				// A container with one item closes right after that item is clicked, because the
				// removal leaves Items empty.
				if (!this.Item.Items.Any())
					this.DialogResult = true;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Enter:
					TakeAllItems();
					break;

				case Key.Delete:
					// Delete closes the window and leaves every item in the container.
					this.DialogResult = true;
					break;
			}

			base.OnKeyDown(e);
		}

		private void OnTakeAllClick(object sender, RoutedEventArgs e)
		{
			TakeAllItems();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Every close path passes through here, so the game view refreshes after items have
			// moved to the player.
			Game.Current.UpdateVisual();
		}

		private void OnCloseClick(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}
		#endregion
		
		#region Dependency Property Changed Event Handlers
		private void OnItemChanged()
		{
			this.DataContext = this.Item;
		}

		private void OnPlayerChanged()
		{
		}

		private static void OnItemPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			(obj as ItemContainerWindow).OnItemChanged();
		}

		private static void OnPlayerPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			(obj as ItemContainerWindow).OnPlayerChanged();
		}
		#endregion
	}
}
