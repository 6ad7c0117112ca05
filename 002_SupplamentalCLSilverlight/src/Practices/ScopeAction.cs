using System;

namespace SupplamentalCL.Silverlight.Practices
{
    /// <summary>
    /// Provides a simple class for running an Action at the end of a block.
    /// </summary>
    public class ScopeAction : DisposableBase
    {
        #region Member

        /// <summary>
        /// Null until the constructor runs; a null action passed in makes disposal throw
        /// NullReferenceException.
        /// </summary>
        private Action _action = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="a_action">The Action to run at the end of the block.</param>
        public ScopeAction(Action a_action)
        {
            _action = a_action;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Runs the action.
        /// </summary>
        protected override void OnDispose()
        {
            // Runs once per OnDispose call; whether a second Dispose reaches here depends on
            // DisposableBase.
            _action.Invoke();
        }

        #endregion
    }
}
