/*
 * Base for controllers that drive an IControllable one turn at a time. DoTurn records the turn
 * state and advances the turn at once for a dead target. Otherwise it calls OnDoTurn, which
 * subclasses override. The base OnDoTurn does nothing and never advances the turn. Target must be
 * set before DoTurn, because DoTurn reads its stats.
 */
using IxreDor.Models.TurnSystem;
using SupplamentalCL.Silverlight.Practices;

namespace IxreDor.Models.Characters.Controllers
{
    public abstract class ControllerBase : BindableBase
    {
        private IControllable            _target           = null;
        private TurnState               _currentTurnState = null;
        private bool                    _bHasTurn         = false;



        public IControllable Target
        {
            get { return _target; }
            set
            {
                _target = value;
                RaisePropertyChanged("Target");
            }
        }



        /// <summary>
        /// Unlike the other properties, this raises no change notification, and only DoTurn sets
        /// it.
        /// </summary>
        protected TurnState CurrentTurnState
        {
            get { return _currentTurnState; }
            private set { _currentTurnState = value; }
        }


        public bool HasTurn
        {
            get { return _bHasTurn; }
            set
            {
                _bHasTurn = value;
                RaisePropertyChanged("HasTurn");
            }
        }



        public void DoTurn(TurnState a_state)
        {
            CurrentTurnState = a_state;
            // A dead target's turn is passed on without calling OnDoTurn, so subclasses never act
            // for dead characters.
            if (Target.Stats.IsDead)
            {
                a_state.Next();
            }
            else
            OnDoTurn();
        }

        protected virtual void OnDoTurn()
        {
        }



        protected ControllerBase()
        {
        }
    }
}
