/*
 * Holds the inputs for making one map: the level, width and height that match the Map constructor,
 * the name, top-map and test flags that match Map properties, the tile set and room builders that
 * match the arguments of Map.Build, the beast set, and a callback frame typed on Map. It only
 * stores values, and nothing checks them.
 */
using IxreDor.Models.Characters;
using IxreDor.Models.Rooms;
using IxreDor.Models.Rooms.Builders;
using IxreDor.Models.Tiles;
using SupplamentalCL.Silverlight.Practices;


namespace IxreDor.Models.Maps
{
    /// <summary>
    /// Carries the settings for building one map level. It defaults to a single 1 by 1 map named
    /// "Map 0" at level 0.
    /// </summary>
    public class MapCreationContext
    {
        private bool _testMode;
        private int _level;
        private string _name;
        private int _width;
        private int _height;
        private bool _isTopMap;
        private TileSet _tileSet;
        private ICharacterSet<Beast> _beasts;
        private RoomBuilder[] _roomBuilders;
        private CallbackFrame<Map> _callback;


        public MapCreationContext()
        {
            // With the default 1 by 1 size, Map.Randomize takes its one-cell path, where the
            // single cell is start, current and end. The tile set, beasts, room builders and
            // callback stay null until assigned.
            this.Level = 0;
            this.Name = "Map 0";
            this.Width = 1;
            this.Height = 1;
            this.IsTopMap = false;
        }

        /// <summary>
        /// Matches Map.TestMode, where true skips placing the paper map.
        /// </summary>
        public bool TestMode
        {
            get { return _testMode; }
            set { _testMode = value; }
        }

        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public bool IsTopMap
        {
            get { return _isTopMap; }
            set { _isTopMap = value; }
        }

        public TileSet Tileset
        {
            get { return _tileSet; }
            set { _tileSet = value; }
        }

        public ICharacterSet<Beast> Beasts
        {
            get { return _beasts; }
            set { _beasts = value; }
        }

        public RoomBuilder[] RoomBuilders
        {
            get { return _roomBuilders; }
            set { _roomBuilders = value; }
        }

        public CallbackFrame<Map> Callback
        {
            get { return _callback; }
            set { _callback = value; }
        }
    }
}
