/*
 * Turns keyboard input into turn-based actions for the character in Target. The constructor
 * registers a handler for each key with the InputManager held in _inputManager. OnDoTurn opens a
 * turn by setting HasTurn, and a handler acts only while HasTurn is true: it asks Target to move
 * or stay using CurrentTurnState, then closes the turn and advances CurrentTurnState. OnDispose
 * removes the same key and handler pairs that the constructor added.
 */
using System;
using System.Windows.Input;

using IxreDor.Models.Common;

namespace IxreDor.Models.Characters.Controllers
{
    public class InputController : ControllerBase
    {
        /// <summary>
        /// Read once when the controller is built, so OnDispose unsubscribes from the same instance
        /// the constructor subscribed to.
        /// </summary>
        InputManager _inputManager = InputManager.Current;
        /// <summary>
        /// Each action is bound to several keys. The four straight moves use the numpad, the arrows
        /// and W/A/S/D, the diagonals use numpad 9/7/3/1 and E/Q/C/Z, and staying uses NumPad5, End
        /// or X. Any pair added here must also be removed in OnDispose.
        /// </summary>
        public InputController()
        {
            _inputManager.Subscribe(Key.NumPad8, OnMoveNorth);
            _inputManager.Subscribe(Key.NumPad2, OnMoveSouth);
            _inputManager.Subscribe(Key.NumPad4, OnMoveWest);
            _inputManager.Subscribe(Key.NumPad6, OnMoveEast);

            _inputManager.Subscribe(Key.Up, OnMoveNorth);
            _inputManager.Subscribe(Key.Down, OnMoveSouth);
            _inputManager.Subscribe(Key.Left, OnMoveWest);
            _inputManager.Subscribe(Key.Right, OnMoveEast);

            _inputManager.Subscribe(Key.W, OnMoveNorth);
            _inputManager.Subscribe(Key.S, OnMoveSouth);
            _inputManager.Subscribe(Key.A, OnMoveWest);
            _inputManager.Subscribe(Key.D, OnMoveEast);

            _inputManager.Subscribe(Key.NumPad9, OnMoveNorthEast);
            _inputManager.Subscribe(Key.NumPad7, OnMoveNorthWest);
            _inputManager.Subscribe(Key.NumPad3, OnMoveSouthEast);
            _inputManager.Subscribe(Key.NumPad1, OnMoveSouthWest);

            _inputManager.Subscribe(Key.E, OnMoveNorthEast);
            _inputManager.Subscribe(Key.Q, OnMoveNorthWest);
            _inputManager.Subscribe(Key.C, OnMoveSouthEast);
            _inputManager.Subscribe(Key.Z, OnMoveSouthWest);

            _inputManager.Subscribe(Key.NumPad5, OnStay);
            _inputManager.Subscribe(Key.End, OnStay);
            _inputManager.Subscribe(Key.X, OnStay);


        }

        private void OnMoveNorth(Key a_key)
        {
            // Key presses outside this controller's turn are ignored, so repeated presses make at
            // most one move per turn.
            if (HasTurn)
            {
                // When the move returns false the turn stays open and the player can press another
                // key; only a successful move ends it. The other move handlers follow the same
                // pattern.
                if (Target.MoveNorth(CurrentTurnState))
                {
                    // HasTurn is cleared before Next() is called, so if Next() hands this
                    // controller a new turn through OnDoTurn, that fresh true value is not
                    // overwritten afterwards.
                    HasTurn = false;
                    CurrentTurnState.Next();
                }
            }
        }

        private void OnMoveSouth(Key a_key)
        {
            if (HasTurn)
            {
                if (Target.MoveSouth(CurrentTurnState))
                {
                    HasTurn = false;
                    CurrentTurnState.Next();
                }
            }
        }

        private void OnMoveWest(Key a_key)
        {
            if (HasTurn)
            {
                if (Target.MoveWest(CurrentTurnState))
                {
                    HasTurn = false;
                    CurrentTurnState.Next();
                }
            }
        }

        private void OnMoveEast(Key a_key)
        {
            if (HasTurn)
            {
                if (Target.MoveEast(CurrentTurnState))
                {
                    HasTurn = false;
                    CurrentTurnState.Next();
                }
            }
        }

        private void OnMoveNorthEast(Key a_key)
        {
            if (HasTurn)
            {
                if (Target.MoveNorthEast(CurrentTurnState))
                {
                    HasTurn = false;
                    CurrentTurnState.Next();
                }
            }
        }

        private void OnMoveNorthWest(Key a_key)
        {
            if (HasTurn)
            {
                if (Target.MoveNorthWest(CurrentTurnState))
                {
                    HasTurn = false;
                    CurrentTurnState.Next();
                }
            }
        }

        private void OnMoveSouthEast(Key a_key)
        {
            if (HasTurn)
            {
                if (Target.MoveSouthEast(CurrentTurnState))
                {
                    HasTurn = false;
                    CurrentTurnState.Next();
                }
            }
        }

        private void OnMoveSouthWest(Key a_key)
        {
            if (HasTurn)
            {
                if (Target.MoveSouthWest(CurrentTurnState))
                {
                    HasTurn = false;
                    CurrentTurnState.Next();
                }
            }
        }

        private void OnStay(Key a_key)
        {
            if (HasTurn)
            {
                // Unlike the move handlers, staying has no result to check, so it always ends an
                // open turn.
                Target.Stay(CurrentTurnState);
                HasTurn = false;
                CurrentTurnState.Next();
            }
        }

        protected override void OnDoTurn()
        {
            // This only opens the turn; nothing happens until a key handler runs and ends it.
            HasTurn = true;
        }

        /// <summary>
        /// Mirrors the constructor pair for pair; a pair missed here would leave the manager
        /// calling into this controller after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            _inputManager.Unsubscribe(Key.NumPad8, OnMoveNorth);
            _inputManager.Unsubscribe(Key.NumPad2, OnMoveSouth);
            _inputManager.Unsubscribe(Key.NumPad4, OnMoveWest);
            _inputManager.Unsubscribe(Key.NumPad6, OnMoveEast);

            _inputManager.Unsubscribe(Key.Up, OnMoveNorth);
            _inputManager.Unsubscribe(Key.Down, OnMoveSouth);
            _inputManager.Unsubscribe(Key.Left, OnMoveWest);
            _inputManager.Unsubscribe(Key.Right, OnMoveEast);

            _inputManager.Unsubscribe(Key.W, OnMoveNorth);
            _inputManager.Unsubscribe(Key.S, OnMoveSouth);
            _inputManager.Unsubscribe(Key.A, OnMoveWest);
            _inputManager.Unsubscribe(Key.D, OnMoveEast);

            _inputManager.Unsubscribe(Key.NumPad9, OnMoveNorthEast);
            _inputManager.Unsubscribe(Key.NumPad7, OnMoveNorthWest);
            _inputManager.Unsubscribe(Key.NumPad3, OnMoveSouthEast);
            _inputManager.Unsubscribe(Key.NumPad1, OnMoveSouthWest);

            _inputManager.Unsubscribe(Key.E, OnMoveNorthEast);
            _inputManager.Unsubscribe(Key.Q, OnMoveNorthWest);
            _inputManager.Unsubscribe(Key.C, OnMoveSouthEast);
            _inputManager.Unsubscribe(Key.Z, OnMoveSouthWest);

            _inputManager.Unsubscribe(Key.NumPad5, OnStay);
            _inputManager.Unsubscribe(Key.End, OnStay);
            _inputManager.Unsubscribe(Key.X, OnStay);
            
        }
    }

}
