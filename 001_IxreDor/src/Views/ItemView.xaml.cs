/*
 * Renders one item and places itself on a parent Grid. Each new Item becomes the data context and
 * is bound as the source of this control's Grid.Column and Grid.Row through its PositionX and
 * PositionY properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxreDor.Models.Items;
using System.Windows.Data;
using IxreDor.Models.Rooms;
using IxreDor.Models.Common;

namespace IxreDor.Views
{
	public partial class ItemView : UserControl
		
	{
        #region Dependency Properties
        public static readonly DependencyProperty ItemProperty = DependencyProperty.Register("Item", typeof(Item), typeof(ItemView), new PropertyMetadata(null, OnItemPropertyChanged));



        public Item Item
        {
            get
            {
                return (Item)GetValue(ItemProperty);
            }

            set
            {
                SetValue(ItemProperty, value);
            }
        }

        #endregion

        #region Helpers

        void OnItemChanged()
        {
            this._layoutRoot.DataContext = this.Item;
            Binding binding;

            // Each change builds new bindings with the new item as Source, replacing those of the
            // previous item. The column comes from PositionX and the row from PositionY.
            binding = new Binding("PositionX");
            binding.Source = this.Item;
            this.SetBinding(Grid.ColumnProperty, binding);

            binding = new Binding("PositionY");
            binding.Source = this.Item;
            this.SetBinding(Grid.RowProperty, binding);

            
        }
        #endregion
        #region Events
        static void OnItemPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as ItemView).OnItemChanged();
        }

        #endregion
		public ItemView()
		{
			// Required to initialize variables
			InitializeComponent();
		}
	}
}
