using System.Diagnostics;
using IxreDor.Models.Rooms;
using SupplamentalCL.Silverlight.Interfaces;
using SupplamentalCL.Silverlight.Practices;

namespace IxreDor.Models.Maps
{
    /// <summary>
    /// Immutable map position that ties a cell to its room and map.
    /// </summary>
    [DebuggerDisplay("Map ({PositionX},{PositionY})")]
    public class MapLocation:BindableBase, IROPositional
    {
        private readonly int _nPositionX = 0;
        private readonly int _nPositionY = 0;
        private readonly Room _room = null;
        private readonly Map _map = null;

        /// <summary>
        ///     Initializes a new instance of the <see cref="MapLocation" /> class.
        /// </summary>
        /// <param name="a_map">The map.</param> 
        /// <param name="a_room">The room.</param>
        /// <param name="a_nPositionX">The position x.</param>
        /// <param name="a_nPositionY">The position y.</param>
        public MapLocation(Map a_map, Room a_room, int a_nPositionX, int a_nPositionY)
        {
            _map = a_map;
            _room = a_room;
            _nPositionX = a_nPositionX;
            _nPositionY = a_nPositionY;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MapLocation" /> class.
        /// </summary>
        /// <param name="a_room">The room.</param>
        /// <param name="a_positional">The positional.</param>
        public MapLocation(Map a_map, Room a_room, IROPositional a_positional)
        {
            _map = a_map;
            _room = a_room;
            _nPositionX = a_positional.PositionX;
            _nPositionY = a_positional.PositionY;
        }

        #region IROPositional Members

        public int PositionX
        {
            get
            {
                return _nPositionX;
            }
        }

        public int PositionY
        {
            get
            {
                return _nPositionY;
            }
        }

        public Room Room
        {
            get { return _room; }
        }

        public Map Map
        {
            get { return _map; }
        }

        #endregion
    }
}
