/*
 * Holds one AI decision: the turn state, its room and the actor's position captured at
 * construction, plus the action type and direction that a controller's Run fills in. Every
 * property setter raises a change notification through BindableBase. The constructor writes the
 * backing fields directly, so no notification fires for the initial values. The position, turn
 * state and room have private setters, so they stay fixed once the object is built.
 */
using System;
using SupplamentalCL.Silverlight.Interfaces;
using SupplamentalCL.Silverlight.Practices;
using IxreDor.Models.Rooms;
using IxreDor.Models.TurnSystem;


namespace IxreDor.Models.Characters.Controllers
{
    public class ControllerAction : BindableBase, IROPositional
    {
        private int _nPositionX = 0;
        private int _nPositionY = 0;
        private TurnState _turnState = null;
        private Room _room = null;
        /// <summary>
        /// Until Run sets them, an action is Stand with direction North. A Run that sets only
        /// ActionType to Move would therefore move north.
        /// </summary>
        private ControllerActionType _actionType = ControllerActionType.Stand;
        private CardinalDirection _actionDirection = CardinalDirection.North;

        /// <summary>
        /// a_turnState must be non-null because its Room is read right away. The target's position
        /// is copied, not referenced, so later moves of the target do not change it.
        /// </summary>
        public ControllerAction(
            TurnState a_turnState,
            IPositional a_target)
        {
            _turnState = a_turnState;
            _room = a_turnState.Room;
            _nPositionX = a_target.PositionX;
            _nPositionY = a_target.PositionY;
        }

        public int PositionX
        {
            get { return _nPositionX; }
            private set
            {
                _nPositionX = value;
                RaisePropertyChanged("PositionX");
            }
        }

        public int PositionY
        {
            get { return _nPositionY; }
            private set
            {
                _nPositionY = value;
                RaisePropertyChanged("PositionY");
            }
        }

        public TurnState TurnState
        {
            get { return _turnState; }
            private set
            {
                _turnState = value;
                RaisePropertyChanged("TurnState");
            }
        }

        public Room Room
        {
            get { return _room; }
            private set
            {
                _room = value;
                RaisePropertyChanged("Room");
            }
        }


        public ControllerActionType ActionType
        {
            get { return _actionType; }
            set
            {
                _actionType = value;
                RaisePropertyChanged("ActionType");
            }
        }

        public CardinalDirection ActionDirection
        {
            get { return _actionDirection; }
            set
            {
                _actionDirection = value;
                RaisePropertyChanged("ActionDirection");
            }
        }

        /// <summary>
        /// Returns true when there is no tile at the position, no neighbour in that direction, or a
        /// neighbour that blocks or is a map exit. Map exits therefore count as blocked for AI
        /// movement. The lookup uses the room captured at construction.
        /// </summary>
        public Boolean GetIsBlockedInDirection(IROPositional a_target, CardinalDirection a_direction)
        {
            var tilespace = Room.GetTilespace(a_target.PositionX, a_target.PositionY);
            if (tilespace != null)
            {
                var neighbor = tilespace.GetNeighbor(a_direction);
                if (neighbor != null && !neighbor.Blocks && !neighbor.IsMapExit)
                {
                    return false;
                }
            }
            return true;
        }


    }
}
