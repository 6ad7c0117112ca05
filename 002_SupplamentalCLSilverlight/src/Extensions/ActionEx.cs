/*
 * Runs an action once after a delay, using a DispatcherTimer that stops itself on its first tick
 * and then invokes the action.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace SupplamentalCL.Silverlight.Extensions
{
	public static class ActionEx
	{
		public static void SetTimeout(this Action a_this, TimeSpan a_timeOut)
		{
            DispatcherTimer dispatcherTimer = new DispatcherTimer() { Interval = a_timeOut };
			dispatcherTimer.Tick += delegate(object s, EventArgs e)
			{
				dispatcherTimer.Stop();
				a_this.Invoke();
			};
			dispatcherTimer.Start();
		}
	}
}
