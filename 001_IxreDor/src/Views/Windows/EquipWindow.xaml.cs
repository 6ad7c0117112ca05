using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IxreDor.Models.Characters;
using IxreDor.Models.Items;
using IxreDor.Models.Items.ItemTypes;
using SupplamentalCL.Silverlight.Helpers;

namespace IxreDor.Views.Windows
{
    /// <summary>
    /// Dialog for equipping items
    /// </summary>
    public partial class EquipWindow : INotifyPropertyChanged
    {
        #region Private members
        private Item _selectedItem = null;
        #endregion // Private members

        /// <summary>
        /// Default constructor
        /// </summary>
        public EquipWindow()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Currently selected item
        /// </summary>
        public Item SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged("SelectedItem");
                // ItemSelected is derived from SelectedItem, so both change notifications are
                // raised together for bindings that depend on either one.
                RaisePropertyChanged("ItemSelected");
            }
        }

        /// <summary>
        /// Returns true if there is an item selected and false otherwise
        /// </summary>
        public bool ItemSelected
        {
            get { return SelectedItem != null; }
        }

        #region Event Handlers

        /// <summary>
        /// Event handler for when the control loads
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Both handlers detach themselves, so each runs at most once for this window.
            Loaded -= OnLoaded;
        }

        /// <summary>
        /// Event handler for when the control unloads
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= OnUnloaded;
        }

        /// <summary>
        /// Currently active player
        /// </summary>
        public Player Player
        {
            get { return GetValue(PlayerProperty) as Player; }
            set { SetValue(PlayerProperty, value); }
        }
        public static readonly DependencyProperty PlayerProperty =
            DependencyProperty.Register("Player", typeof(Player), typeof(EquipWindow),
                new PropertyMetadata(null, OnPlayerPropertyChanged));

        /// <summary>
        /// Event handler for when a key is pressed down
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    OnEscape(e.Key);
                    break;
            }

            // The base handler is always called, so other keys still get the normal ChildWindow
            // handling.
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Event handler for when the Equip button is clicked
        /// </summary>
        private void OnEquipClick(object sender, RoutedEventArgs e)
        {
            // A selected item that is not an EquipableItem reaches Equip as null. If no player is
            // set, Player is null and this call throws.
            Player.Equip(SelectedItem as EquipableItem);
        }

        /// <summary>
        /// Event handler for when the Toss button is clicked
        /// </summary>
        private void OnTossClick(object sender, RoutedEventArgs e)
        {
            // When no player is set, this throws. When no item is selected, Toss receives null.
            Player.Toss(SelectedItem);
        }

        /// <summary>
        /// Event handler for when the escape key is pressed
        /// </summary>
        /// <param name="a_key">The key that was pressed</param>
        private void OnEscape(Key a_key)
        {
            // Escape closes the dialog in the same way as the Close button, with a true result.
            DialogResult = true;
        }

        /// <summary>
        /// Event handler for when the Close button is clicked
        /// </summary>
        private void OnCloseClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Event handler for when the user selects a new item
        /// </summary>
        private void OnItemSelected(object sender, ItemEventArgs<Item> e)
        {
            SelectedItem = e.Item;
        }

        /// <summary>
        /// Event handler for when the <see cref="Player" /> changes
        /// </summary>
        private void OnPlayerChanged()
        {
            // The dialog binds to the player, so the equipment slots follow whichever player is
            // assigned.
            DataContext = Player;
        }

        #endregion // Event Handlers

        #region DP Callbacks

        /// <summary>
        /// Called when the <see cref="PlayerProperty" /> changes
        /// </summary>
        private static void OnPlayerPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as EquipWindow).OnPlayerChanged();
        }

        #endregion // DP Callbacks

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Call this utility method when you need to raise a change. The caller provides the name of the 
        /// property to the method.
        /// </summary>
        /// <param name="a_strPropertyName">The name of the property that changed</param>
        private void RaisePropertyChanged(string a_strPropertyName)
        {
            // The handler is copied to a local first, so a subscriber leaving between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(a_strPropertyName));
        }

        #endregion
    }
}
