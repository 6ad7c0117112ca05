/*
 * Pairs a queued item with a DispatcherTimer set to its timeout. After Start, the first Tick stops
 * the timer and raises TimedOut, so each Start yields at most one timeout.
 */
namespace SupplamentalCL.Silverlight
{
	using System;
	using System.Windows.Threading;

	internal class TimeoutQueueItem<TItem>
	{
		#region TimedOut (event)
		private EventHandler _timedOut;
		public event EventHandler TimedOut
		{
			add { _timedOut += value; }
			remove { _timedOut -= value; }
		}
		#endregion TimedOut (event)

		DispatcherTimer _timer = new DispatcherTimer();

		#region Item
		private TItem _item = default(TItem);
		public TItem Item
		{
			get { return _item; }
			private set { _item = value; }
		}
		#endregion Item

		public TimeoutQueueItem(TItem a_item, TimeSpan a_timeout)
		{
			_timer.Interval = a_timeout;
			_timer.Tick += new EventHandler(OnTimeout);
			Item = a_item;
		}

		public void Start()
		{
			_timer.Start();
		}

		public void Stop()
		{
			_timer.Stop();
		}

		public void OnTimeout(object sender, EventArgs e)
		{
			// Stopping before raising makes the timer one-shot; without it Tick would repeat every
			// interval.
			_timer.Stop();
			RaiseTimedOut();
		}

		private void RaiseTimedOut()
		{
			if (_timedOut != null) _timedOut(this, EventArgs.Empty);
		}
	}
}
