/*
 * Draws a Map as a Grid of MapCellView controls and marks the cell that holds the current room.
 * Setting Map rebuilds the grid's rows, columns and children and refills _mapCellViews. Setting
 * CurrentRoom then searches that list to move the IsCurrent flag. The room mark is applied only
 * when CurrentRoom changes, so the current room has to be set after the map for a newly built grid
 * to show it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using IxreDor.Models.Maps;
using IxreDor.Models.Rooms;
using SupplamentalCL.Silverlight.Linq;

namespace IxreDor.Views
{
    public partial class MapView : UserControl
    {
        /// <summary>
        /// Holds the grid's cell controls in the order they were added, x outer and y inner, so
        /// lookups don't have to walk _mapGrid.Children.
        /// </summary>
        List<MapCellView> _mapCellViews = new List<MapCellView>();

        public MapView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        #region Map Property

        public Map Map
        {
            get { return (Map)GetValue(MapProperty); }
            set { SetValue(MapProperty, value); }
        }
        
        public static readonly DependencyProperty MapProperty =
            DependencyProperty.Register("Map", typeof(Map), typeof(MapView), new PropertyMetadata(null,
                new PropertyChangedCallback(OnMapPropertyChanged)));

        #endregion

        #region CurrentRoom Property

        public Room CurrentRoom
        {
            get { return (Room)GetValue(CurrentRoomProperty); }
            set { SetValue(CurrentRoomProperty, value); }
        }

        public static readonly DependencyProperty CurrentRoomProperty =
            DependencyProperty.Register("CurrentRoom", typeof(Room), typeof(MapView), new PropertyMetadata(null,
                new PropertyChangedCallback(OnCurrentRoomPropertyChanged)));

        #endregion

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes so the handler runs at most once per instance.
            Loaded -= OnLoaded;
        }

        void OnMapChanged()
        {
            _mapGrid.ColumnDefinitions.Clear();

            for (int x = 0; x < Map.Width; x++)
                _mapGrid.ColumnDefinitions.Add(new ColumnDefinition());

            _mapGrid.RowDefinitions.Clear();

            for (int y = 0; y < Map.Height; y++)
                _mapGrid.RowDefinitions.Add(new RowDefinition());

            _mapGrid.Children.Clear();
            _mapCellViews.Clear();

            // Sizes the grid one unit per cell, so a 10 by 8 map gives a 10 by 8 grid.
            _mapGrid.Width = Map.Width;
            _mapGrid.Height = Map.Height;

            for (int x = 0; x < Map.Width; x++)
            {
                for (int y = 0; y < Map.Height; y++)
                {
                    MapCellView mapCellView = new MapCellView();

                    mapCellView.MapCell = Map.GetCell(x, y);
                    Grid.SetColumn(mapCellView, x);
                    Grid.SetRow(mapCellView, y);

                    _mapGrid.Children.Add(mapCellView);
                    _mapCellViews.Add(mapCellView);
                }
            }
        }

        void OnCurrentRoomChanged()
        {
            // Clears the previous mark first, so at most one cell in the list stays current.
            _mapCellViews.Where(mapCellView => mapCellView.MapCell.IsCurrent).Do(i => i.MapCell.IsCurrent = false);
            // Because of the column-major order, if several cells share the room, the one with the
            // lowest x and then the lowest y wins. A room with no cell leaves none marked.
            MapCellView currentMapCellView = _mapCellViews.Where(mapCellView => mapCellView.MapCell.Room == CurrentRoom).FirstOrDefault();
            if (currentMapCellView != null)
                currentMapCellView.MapCell.IsCurrent = true;
        }

        static void OnMapPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as MapView).OnMapChanged();
        }

        static void OnCurrentRoomPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as MapView).OnCurrentRoomChanged();
        }
    }
}
