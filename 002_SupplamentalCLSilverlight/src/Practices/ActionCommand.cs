/*
 * Adapts delegates to ICommand, one form taking no parameter and one converting the command
 * parameter to TParam. Execute runs the action only when CanExecute agrees, and a missing
 * predicate means always executable.
 */
using System;
using System.Windows.Input;
using SupplamentalCL.Silverlight.Extensions;


namespace SupplamentalCL.Silverlight.Practices
{
	public class ActionCommand : ICommand
	{
		private Action _execute;
		/// <summary>
		/// Starts with an empty delegate, so CanExecuteChanged can be invoked without a null check.
		/// </summary>
		public event EventHandler CanExecuteChanged = delegate { };
		private Func<bool> _canExecute = null;

		public ActionCommand(Action a_execute, Func<bool> a_canExecute)
		{
			_execute = a_execute;
			_canExecute = a_canExecute;
		}

		public ActionCommand(Action a_execute)
		{
			_execute = a_execute;	
		}

		public bool CanExecute(object a_parameter)
		{
			if (_canExecute == null) return true;

			return _canExecute();
		}

		public void Execute(object a_parameter)
		{
			if (CanExecute(a_parameter)) _execute();
		}

		public void RaiseCanExecuteChanged()
		{
			if (_canExecute == null) return; // Don't fire an event is _canExcecute was not supplied...
			CanExecuteChanged(this, EventArgs.Empty);
		}
	}

	public class ActionCommand<TParam> : ICommand
	{
		private Action<TParam> _execute;
		public event EventHandler CanExecuteChanged = delegate { };
		private Func<TParam, bool> _canExecute = null;

		public ActionCommand(Action<TParam> a_execute, Func<TParam, bool> a_canExecute)
		{
			_execute = a_execute;
			_canExecute = a_canExecute;
		}

		public ActionCommand(Action<TParam> a_execute)
		{
			_execute = a_execute;
		}

		public bool CanExecute(object a_parameter)
		{
			if (_canExecute == null) return true;

			TParam param = a_parameter.ToGenericResult<TParam>();
			// For a non-nullable value type TParam this comparison is always false, so only
			// reference or nullable types are rejected here.
			if (param == null) return false;

			return _canExecute(param);
		}

		public void Execute(object a_parameter)
		{
			if (CanExecute(a_parameter))
			{
				TParam param = a_parameter.ToGenericResult<TParam>();
				// With no predicate, CanExecute returns true without converting, so this check is
				// what keeps a null parameter from reaching _execute. RaiseCanExecuteChanged then
				// returns early, since it only fires when a predicate exists.
				if (param == null) 
				{
					RaiseCanExecuteChanged();
					return;
				}
				_execute(param);
			}
		}

		public void RaiseCanExecuteChanged()
		{
			if (_canExecute == null) return; // Don't fire an event is _canExcecute was not supplied...
			CanExecuteChanged(this, EventArgs.Empty);
		}
	}
}
