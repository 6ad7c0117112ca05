/*
 * Displays one item and lets it be selected. Setting Item makes it the layout root's data context,
 * and OnSelected raises Selected carrying that item. SelectionContent is the XAML content
 * property: while it is empty, SelectionAllowed is true, and PropertyChanged announces each change
 * so that bindings recompute it. Mouse hover and the radio button's checked state decide which
 * visual state is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using IxreDor.Models.Items;
using SupplamentalCL.Silverlight.Extensions;
using SupplamentalCL.Silverlight.Helpers;


namespace IxreDor.Views
{
    [ContentProperty("SelectionContent")]
    public partial class ItemInfoControl 
        : UserControl
        ,  INotifyPropertyChanged
        
	{
		public ItemInfoControl()
		{
			// Required to initialize variables
			InitializeComponent();
		}

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<ItemEventArgs<Item>> Selected;

        #region Public Properties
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

        public object SelectionContent
        {
            get
            {
                return GetValue(SelectionContentProperty);
            }
            set
            {
                SetValue(SelectionContentProperty, value);
            }
        }
        #endregion

        #region BindablePublic Properties
        
        /// <summary>
        /// Computed from SelectionContent rather than stored, so it has no dependency property and
        /// relies on OnSelectionContentChanged to raise PropertyChanged.
        /// </summary>
        public bool SelectionAllowed
        {
            get
            {
                return SelectionContent == null;
            }
        }
        #endregion

        #region Events
        void OnSelected(object sender, RoutedEventArgs e)
        {
            _bIsSelected = true;
            RaiseSelected();
        }

        void OnDeselected(object sender, RoutedEventArgs e)
        {
            // Deselection returns to the normal state even while the pointer is still over the
            // control.
            this.NormalState.Goto(this);
        }

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            this.HoverState.Goto(this);
        }

        /// <summary>
        /// Leaving restores the state that matches the radio button: selected when it is checked,
        /// normal when it is unchecked or null.
        /// </summary>
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            if (_radioButton.IsChecked ?? false)
                this.SelectedState.Goto(this);
            else
                this.NormalState.Goto(this);
        }
        #endregion
        bool _bIsSelected = false;

        #region Helpers

        void OnItemChanged()
        {
            this._layoutRoot.DataContext = this.Item;
        }

        void OnSelectionContentChanged()
        {
            RaisePropertyChanged("SelectionAllowed");
        }

        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty ItemProperty = DependencyProperty.Register("Item", typeof(Item), typeof(ItemInfoControl), new PropertyMetadata(null, OnItemPropertyChanged));

        public static readonly DependencyProperty SelectionContentProperty = DependencyProperty.Register("SelectionContent", typeof(object), typeof(ItemInfoControl), new PropertyMetadata(null, OnSelectionContentPropertyChanged));

        /// <summary>
        /// Both callbacks are static and cast the sender back to ItemInfoControl, which holds
        /// because each property is registered for that type.
        /// </summary>
        static void OnItemPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as ItemInfoControl).OnItemChanged();
        }

        static void OnSelectionContentPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as ItemInfoControl).OnSelectionContentChanged();
        }
        #endregion

        void RaisePropertyChanged(string a_strPropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(a_strPropertyName));
        }

        /// <summary>
        /// Listeners receive the item held at the moment of selection, which is null if no item has
        /// been assigned.
        /// </summary>
        void RaiseSelected()
        {
            if (Selected != null)
                Selected(this, new ItemEventArgs<Item>(Item));
        }

    }
}
