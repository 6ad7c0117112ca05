/*
 * Models one side of a room as five blocking slots; a side is open when any slot is unblocked. A
 * boundary can be linked to the facing boundary of the neighbouring room and can copy that
 * boundary's blocking pattern, which locks it. ToBeOpened only records the request; the map
 * carving code sets it.
 */
using System;
using System.Linq;
using System.Windows;
using IxreDor.Models.Common;
using SupplamentalCL.Silverlight.Practices;
using System.Collections.Generic;

namespace IxreDor.Models.Rooms
{
    public class RoomBoundary : BindableBase
    {
        RoomBoundary _adjacent = null;

        readonly RoomConstraint _constraint;
        readonly CardinalDirection _direction;
        readonly bool[] _bBlocking;
        int _nCrossBoundaryOffset = 0;
        bool _bIsLocked = false;
        bool _bToBeOpened = false;

        public RoomBoundary(RoomConstraint a_constraint, CardinalDirection a_direction)
        {
            _constraint = a_constraint;
            _direction = a_direction;
            // A fresh boundary starts with all five slots blocked, so IsOpen is false.
            _bBlocking = Enumerable.Repeat(true, 5).ToArray();
        }

        /// <summary>
        /// Builds the facing side of a known opening, with the opposite direction and a copy of its
        /// pattern; locked so the pattern counts as fixed.
        /// </summary>
        public RoomBoundary(RoomConstraint a_constraint, RoomBoundary a_adjacentOpening)
        {
            _constraint = a_constraint;
            _direction = Cardinal.GetOpposite(a_adjacentOpening.Direction);
            _bBlocking = a_adjacentOpening.Blocking.ToArray();
            IsLocked = true;
        }

        public RoomConstraint Constraint
        {
            get { return _constraint; }
        }

        public RoomBoundary Adjacent
        {
            get { return _adjacent; }
            set
            {
                _adjacent = value;
                RaisePropertyChanged("Adjacent");

                // Writes the back link to the field, so the other side raises no notification.
                // Assigning null clears only this side.
                if (value != null)
                    value._adjacent = this;
            }
        }

        public int CrossBoundaryOffset
        {
            get { return _nCrossBoundaryOffset; }
            set
            {
                _nCrossBoundaryOffset = value;
                RaisePropertyChanged("CrossBoundaryOffset");
            }
        }

        public bool IsLocked
        {
            get { return _bIsLocked; }
            set
            {
                _bIsLocked = value;
                RaisePropertyChanged("IsLocked");
            }
        }
        public bool ToBeOpened
        {
            get { return _bToBeOpened; }
            set
            {
                _bToBeOpened = value;
                RaisePropertyChanged("ToBeOpened");
            }
        }

        public CardinalDirection Direction
        {
            get { return _direction; }
        }
        public bool[] Blocking
        {
            get { return _bBlocking; }
        }

        public bool IsOpen
        {
            get { return Blocking.Any(i => i == false); }
        }

        /// <summary>
        /// Rejects boundaries that do not face each other. Otherwise it copies the pattern into the
        /// existing array in place, so holders of Blocking see the change.
        /// </summary>
        public bool ApplyAdjacent(RoomBoundary a_adjacent)
        {
            if (!Cardinal.IsOpposite(this.Direction, a_adjacent.Direction))
                return false;

            a_adjacent.Blocking.CopyTo(_bBlocking, 0);
            IsLocked = true;
            return true;
        }
    }
}
