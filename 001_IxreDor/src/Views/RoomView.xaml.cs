using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IxreDor.Models.Characters;
using IxreDor.Models.Items;
using IxreDor.Models.Rooms;
using IxreDor.Models.Tiles;
using SupplamentalCL.Silverlight.Linq;

namespace IxreDor.Views
{
    /// <summary>
    /// The view for the rooms (local map view)
    /// </summary>
    public partial class RoomView
    {
        #region Private members
        /// <summary>
        /// These lists mirror the children of the character and item layers; the add, remove and
        /// reset helpers keep both in step.
        /// </summary>
        private List<CharacterView> _characterViews = new List<CharacterView>();
        private List<ItemView> _itemViews = new List<ItemView>();
        #endregion // Private members

        #region Constructor(s)

        public RoomView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        #endregion // Constructors

        #region Public properties

        /// <summary>
        /// The current active room
        /// </summary>
        public Room Room
        {
            get { return GetValue(RoomProperty) as Room; }
            set { SetValue(RoomProperty, value); }
        }
        public static readonly DependencyProperty RoomProperty =
            DependencyProperty.Register("Room", typeof(Room), typeof(RoomView),
                new PropertyMetadata(null, OnRoomPropertyChanged));

        /// <summary>
        /// Collection of characters in the view
        /// </summary>
        public ObservableCollection<Character> Characters
        {
            get { return GetValue(CharactersProperty) as ObservableCollection<Character>; }
            set { SetValue(CharactersProperty, value); }
        }
        public static readonly DependencyProperty CharactersProperty =
            DependencyProperty.Register("Characters", typeof(ObservableCollection<Character>), typeof(RoomView),
                new PropertyMetadata(null, OnCharactersPropertyChanged));

        /// <summary>
        /// Collection of items in the view
        /// </summary>
        public ObservableCollection<Item> Items
        {
            get { return GetValue(ItemsProperty) as ObservableCollection<Item>; }
            set { SetValue(ItemsProperty, value); }
        }
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof(ObservableCollection<Item>), typeof(RoomView),
                new PropertyMetadata(null, OnItemsPropertyChanged));

        #endregion // Public properties

        #region Event Handlers

        /// <summary>
        /// Event handler for when the view is loaded
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself, so it runs only on the first load.
            Loaded -= OnLoaded;
        }

        /// <summary>
        /// Event handler fired when the <see cref="Room" /> property changes
        /// </summary>
        private void OnRoomChanged()
        {
            // The old rows and columns are cleared first, or a new room would append to the
            // previous room's definitions. The three layer grids are kept at the same size so a
            // row and column index means the same tile on each layer.
            _tileGrid.RowDefinitions.Clear();
            _tileGrid.ColumnDefinitions.Clear();
            _characterGrid.RowDefinitions.Clear();
            _characterGrid.ColumnDefinitions.Clear();
            _itemGrid.RowDefinitions.Clear();
            _itemGrid.ColumnDefinitions.Clear();

            // Each tile is 64 by 64 pixels, so a 10 by 8 room makes the grid 640 by 480. The room
            // is read without a null check, so setting Room to null throws here.
            _roomGrid.Width = Room.Width * Tile.Width;
            _roomGrid.Height = Room.Height * Tile.Height;
            for (int x = 0; x < Room.Width; ++x)
            {
                _tileGrid.ColumnDefinitions.Add(new ColumnDefinition());
                _characterGrid.ColumnDefinitions.Add(new ColumnDefinition());
                _itemGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            for (int y = 0; y < Room.Height; ++y)
            {
                _tileGrid.RowDefinitions.Add(new RowDefinition());
                _characterGrid.RowDefinitions.Add(new RowDefinition());
                _itemGrid.RowDefinitions.Add(new RowDefinition());
            }

            /// Populate tiles
            _tileGrid.Children.Clear();
            // One tile view per cell, with the tilespace as its data context. Only the tile layer
            // is rebuilt here; the character and item views stay until their own lists change.
            for (int x = 0; x < Room.Width; ++x)
            {
                for (int y = 0; y < Room.Height; ++y)
                {
                    TilespaceView control = new TilespaceView();
                    control.DataContext = Room.GetTilespace(x, y);
                    control.Visibility = Visibility.Visible;

                    Grid.SetColumn(control, x);
                    Grid.SetRow(control, y);

                    _tileGrid.Children.Add(control);
                }
            }
        }

        /// <summary>
        /// Event handler fired when the <see cref="Characters" /> property changes
        /// </summary>
        private void OnCharactersChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribe from old enumerable and subscribe to new one
            if (e.OldValue is ObservableCollection<Character>)
                (e.OldValue as ObservableCollection<Character>).CollectionChanged -= OnCharacterCollectionChanged;
            // The handler is moved from the old collection to the new one, so a list that is no
            // longer assigned cannot keep updating this view.
            if (e.NewValue is ObservableCollection<Character>)
                (e.NewValue as ObservableCollection<Character>).CollectionChanged += OnCharacterCollectionChanged;

            // Views are rebuilt straight away, so the grid matches the new collection even before
            // it raises any events.
            OnCharactersReset();
        }

        /// <summary>
        /// Event handler for when the <see cref="Characters" /> collection changes
        /// </summary>
        private void OnCharacterCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Move gets no case, and views keep their order because grid placement does not depend
            // on list position.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    OnCharactersAdded(e.NewItems.OfType<Character>());
                    break;

                case NotifyCollectionChangedAction.Remove:
                    OnCharactersRemoved(e.OldItems.OfType<Character>());
                    break;

                // A replace is handled as a remove followed by an add, so the view list and the
                // grid stay in step with the collection.
                case NotifyCollectionChangedAction.Replace:
                    OnCharactersRemoved(e.OldItems.OfType<Character>());
                    OnCharactersAdded(e.NewItems.OfType<Character>());
                    break;

                // Reset carries no item lists, so every view is rebuilt from the current
                // collection.
                case NotifyCollectionChangedAction.Reset:
                    OnCharactersReset();
                    break;
            }
        }

        /// <summary>
        /// Event handler fired when the <see cref="Items" /> property changes
        /// </summary>
        private void OnItemsChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribe from old enumerable and subscribe to new one
            if (e.OldValue is ObservableCollection<Item>)
                (e.OldValue as ObservableCollection<Item>).CollectionChanged -= OnItemCollectionChanged;
            if (e.NewValue is ObservableCollection<Item>)
                (e.NewValue as ObservableCollection<Item>).CollectionChanged += OnItemCollectionChanged;

            OnItemsReset();
        }

        /// <summary>
        /// Event handler for when the <see cref="Items" /> collection changes
        /// </summary>
        private void OnItemCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    OnItemsAdded(e.NewItems.OfType<Item>());
                    break;

                case NotifyCollectionChangedAction.Remove:
                    OnItemsRemoved(e.OldItems.OfType<Item>());
                    break;

                case NotifyCollectionChangedAction.Replace:
                    OnItemsRemoved(e.OldItems.OfType<Item>());
                    OnItemsAdded(e.NewItems.OfType<Item>());
                    break;

                case NotifyCollectionChangedAction.Reset:
                    OnItemsReset();
                    break;
            }
        }

        #endregion // Event Handlers

        #region Private Helpers

        /// <summary>
        /// Adds new character views to the list and to the grid
        /// </summary>
        /// <param name="a_newCharacters">The characters to be added</param>
        private void OnCharactersAdded(IEnumerable<Character> a_newCharacters)
        {
            // The list is materialised once so the same view instances are stored in
            // _characterViews and added to the grid.
            List<CharacterView> addedViews = a_newCharacters.Select(character => new CharacterView{Character = character}).ToList();
            _characterViews.AddRange(addedViews);

            _characterGrid.Children.AddRange(addedViews.OfType<UIElement>());
        }

        /// <summary>
        /// Removes character from grid
        /// </summary>
        /// <param name="a_removedCharacters">The characters that were removed</param>
        private void OnCharactersRemoved(IEnumerable<Character> a_removedCharacters)
        {
            // Views are matched to removed characters by the Character they were built with. If a
            // character appears twice among the views, every matching view is removed.
            List<CharacterView> removingViews = _characterViews
                .Join(a_removedCharacters, characterView => characterView.Character, removeCharacter => removeCharacter, (characterView, removeCharacter) => characterView)
                .ToList();

            // The matches are copied into a list first, because _characterViews is changed inside
            // the loop and cannot be enumerated while that happens.
            foreach (CharacterView characterView in removingViews)
            {
                _characterViews.Remove(characterView);
                _characterGrid.Children.Remove(characterView);
            }
        }

        /// <summary>
        /// Resets character collection
        /// </summary>
        private void OnCharactersReset()
        {
            _characterViews.Clear();
            _characterGrid.Children.Clear();
            if (Characters != null) OnCharactersAdded(Characters);
        }

        /// <summary>
        /// Adds new item views to the list and to the grid
        /// </summary>
        /// <param name="a_newItems">The items to be added</param>
        private void OnItemsAdded(IEnumerable<Item> a_newItems)
        {
            List<ItemView> addedViews = a_newItems.Select(item => new ItemView{Item = item}).ToList();
            _itemViews.AddRange(addedViews);

            _itemGrid.Children.AddRange(addedViews.OfType<UIElement>());
        }

        /// <summary>
        /// Removes item from grid
        /// </summary>
        /// <param name="a_removedItems">The items that were removed</param>
        private void OnItemsRemoved(IEnumerable<Item> a_removedItems)
        {
            // Item views are matched by the Item they were built with, as character views are.
            List<ItemView> removingViews = _itemViews
                .Join(a_removedItems, itemView => itemView.Item, removeItem => removeItem, (itemView, removeItem) => itemView)
                .ToList();

            foreach (ItemView itemView in removingViews)
            {
                _itemViews.Remove(itemView);
                _itemGrid.Children.Remove(itemView);
            }
        }

        /// <summary>
        /// Resets item collection
        /// </summary>
        private void OnItemsReset()
        {
            _itemViews.Clear();
            _itemGrid.Children.Clear();
            if (Items != null) OnItemsAdded(Items);
        }

        #endregion // Private Helpers

        #region DP Callbacks

        /// <summary>
        /// Called when <see cref="RoomProperty" /> is changed
        /// </summary>
        private static void OnRoomPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as RoomView).OnRoomChanged();
        }

        /// <summary>
        /// Called when <see cref="CharactersProperty" /> is changed
        /// </summary>
        private static void OnCharactersPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as RoomView).OnCharactersChanged(e);
        }

        /// <summary>
        /// Called when <see cref="ItemsProperty" /> is changed
        /// </summary>
        private static void OnItemsPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as RoomView).OnItemsChanged(e);
        }

        #endregion // DP Callbacks
    }
}
