/*
 * RoomConstraint records the settings a room built for one map cell must satisfy: its width and
 * height, whether it is the start or end room, one boundary per cardinal direction, and a
 * free-form Data dictionary. The constructor fixes the map cell and creates all four boundaries,
 * each holding a back-reference to this constraint and its own direction, so they are never null.
 * All other values are plain settable fields with no validation or change notification.
 */
using SupplamentalCL.Silverlight.Utilities;

using IxreDor.Models.Maps;
using IxreDor.Models.Rooms;

namespace IxreDor.Models.Rooms
{
    public class RoomConstraint
    {
        /// <summary>
        /// Backing store for Data; it starts as an empty dictionary but can be replaced, or set to
        /// null, through the public setter.
        /// </summary>
        private ObjectDictionary _objectDictionary;
        private IxreDor.Models.Maps.MapCell _mapCell;
        private int _nRoomWidth;
        private int _nRoomHeight;
        private bool _bIsStart;
        private bool _bIsEnd;

        private RoomBoundary _northBoundary;
        private RoomBoundary _southBoundary;
        private RoomBoundary _eastBoundary;
        private RoomBoundary _westBoundary;

        /// <summary>
        /// MapCell is stored as given, with no null check, and cannot be changed later because its
        /// setter is private.
        /// </summary>
        public RoomConstraint(MapCell a_mapCell)
        {
            MapCell = a_mapCell;

            NorthBoundary = new RoomBoundary(this, CardinalDirection.North);
            SouthBoundary = new RoomBoundary(this, CardinalDirection.South);
            EastBoundary = new RoomBoundary(this, CardinalDirection.East);
            WestBoundary = new RoomBoundary(this, CardinalDirection.West);

            Data = new ObjectDictionary();
        }

        #region accessors

        public ObjectDictionary Data
        {
            get { return _objectDictionary; }
            set { _objectDictionary = value; }
        }

        public MapCell MapCell
        {
            get { return _mapCell; }
            private set { _mapCell = value; }
        }

        /// <summary>
        /// RoomWidth and RoomHeight default to zero until set; nothing here checks their range.
        /// </summary>
        public int RoomWidth
        {
            get { return _nRoomWidth; }
            set { _nRoomWidth = value; }
        }

        public int RoomHeight
        {
            get { return _nRoomHeight; }
            set { _nRoomHeight = value; }
        }

        public bool IsStart
        {
            get { return _bIsStart; }
            set { _bIsStart = value; }
        }

        public bool IsEnd
        {
            get { return _bIsEnd; }
            set { _bIsEnd = value; }
        }

        /// <summary>
        /// The four boundaries are fixed at construction through private setters, so callers can
        /// change a boundary's contents but cannot replace the boundary object.
        /// </summary>
        public RoomBoundary NorthBoundary
        {
            get { return _northBoundary; }
            private set { _northBoundary = value; }
        }

        public RoomBoundary SouthBoundary
        {
            get { return _southBoundary; }
            private set { _southBoundary = value; }
        }

        public RoomBoundary EastBoundary
        {
            get { return _eastBoundary; }
            private set { _eastBoundary = value; }
        }

        public RoomBoundary WestBoundary
        {
            get { return _westBoundary; }
            private set { _westBoundary = value; }
        }

        #endregion
    }
}
