/*
 * Displays one MapCell. Setting the MapCell dependency property goes through the static change
 * callback to OnMapCellChanged, which makes the cell the DataContext so the XAML bindings read
 * from it. The control also exposes a PropertyChanged event with a helper that raises it by
 * property name.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxreDor.Models.Maps;

namespace IxreDor.Views
{
    public partial class MapCellView : UserControl, INotifyPropertyChanged
    {
        public MapCellView()
        {
            InitializeComponent();
        }

        #region MapCell Property

        public MapCell MapCell
        {
            get { return (MapCell)GetValue(MapCellProperty); }
            set { SetValue(MapCellProperty, value); }
        }


        void OnMapCellChanged()
        {
            this.DataContext = MapCell;
        }

        public static readonly DependencyProperty MapCellProperty =
            DependencyProperty.Register("MapCell", typeof(MapCell), typeof(MapCellView), new PropertyMetadata(null,
                new PropertyChangedCallback(OnMapCellPropertyChanged)));

        /// <summary>
        /// Registered in MapCellProperty's metadata, this callback forwards to the instance so each
        /// control updates its own DataContext.
        /// </summary>
        static void OnMapCellPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as MapCellView).OnMapCellChanged();
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        void RaisePropertyChanged(string a_strPropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(a_strPropertyName));
        }
    }
}
