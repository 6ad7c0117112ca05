/*
 * Works out an AI character's move on a BackgroundWorker and then applies it when the worker
 * completes. OnDoTurn snapshots the turn state and the target's position into a ControllerAction.
 * Run fills in the action type and direction on the worker thread, and subclasses override it.
 * OnWorkerCompleted performs the move and advances the turn. BackgroundWorker raises the
 * completion event through the synchronization context captured by RunWorkerAsync, so the move
 * itself happens on the thread that started the turn when that thread has such a context. Each
 * controller owns one worker, and RunWorkerAsync throws while that worker is still busy, so a turn
 * must finish before the next OnDoTurn.
 */
using System.ComponentModel;
using IxreDor.Models.TurnSystem;

using System.Linq;
using IxreDor.Models.Rooms;
using SupplamentalCL.Silverlight.Linq;

namespace IxreDor.Models.Characters.Controllers
{
    public abstract class AIControllerBase : ControllerBase
    {
        protected const int AiMinimumWait = 0;

        private readonly BackgroundWorker _doTurnWorker = new BackgroundWorker();

        public AIControllerBase()
        {
            _doTurnWorker.DoWork += OnWorkerDoTurn;
            _doTurnWorker.RunWorkerCompleted += OnWorkerCompleted;
        }

        protected override void OnDoTurn()
        {
            HasTurn = true;
            var controllerAction = new ControllerAction(CurrentTurnState, Target);
            // The action captures the position at this moment. Run therefore decides from the
            // snapshot, even if the target moves before the worker runs.
            _doTurnWorker.RunWorkerAsync(controllerAction);
        }


        /// <summary>
        /// If Run throws, the worker captures the exception. Reading e.Result in OnWorkerCompleted
        /// then rethrows it wrapped, before the turn is advanced.
        /// </summary>
        private void OnWorkerDoTurn(object sender, DoWorkEventArgs e)
        {
            var controllerAction = e.Argument as ControllerAction;

            Run(controllerAction);
            e.Result = controllerAction;
        }

        /// <summary>
        /// Guard characters always stand. Other characters pick a random neighbouring space that
        /// exists and does not block, then step toward it. When GetDirectDirectionTo yields None,
        /// the character stands instead.
        /// </summary>
        protected virtual void Run(ControllerAction a_action)
        {
            if (Target.StandbyProclivity == Proclivity.Guard)
            {
                a_action.ActionType = ControllerActionType.Stand;
            }
            else
            {
                Tilespace[] spaces = a_action.Room.GetSurroundingSpaces(
                    a_action.PositionX, a_action.PositionY);

                var qFreeSpaces = spaces.Where(tilespaceState =>
                    tilespaceState != null && !tilespaceState.Blocks);

                var freeSpace = qFreeSpaces.PickRandom();
                a_action.ActionDirection = Cardinal.GetDirectDirectionTo(Target, freeSpace);

                if (a_action.ActionDirection == CardinalDirection.None)
                {
                    a_action.ActionType = ControllerActionType.Stand;
                }
                else
                {
                    a_action.ActionType = ControllerActionType.Move;
                }
            }
        }

        private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var controllerAction = (ControllerAction)e.Result;
            // Actions other than Move, and any direction outside the four cardinals, leave the
            // target where it is.
            if (controllerAction.ActionType == ControllerActionType.Move)
            {
                switch (controllerAction.ActionDirection)
                {
                    case CardinalDirection.North:
                        Target.MoveNorth(controllerAction.TurnState);
                        break;
                    case CardinalDirection.South:
                        Target.MoveSouth(controllerAction.TurnState);
                        break;
                    case CardinalDirection.East:
                        Target.MoveEast(controllerAction.TurnState);
                        break;
                    case CardinalDirection.West:
                        Target.MoveWest(controllerAction.TurnState);
                        break;
                }
            }
            // The turn is advanced in every completed case, whether or not the character moved.
            controllerAction.TurnState.Next();
        }
    }
}
