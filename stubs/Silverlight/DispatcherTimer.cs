// Stand-in for Silverlight's System.Windows.Threading.DispatcherTimer and Dispatcher. There is no
// UI thread here: Tick is raised on a thread-pool thread once Interval has passed, and again every
// Interval until Stop.
using System.Threading;

namespace System.Windows.Threading
{
	public class Dispatcher
	{
	}

	public class DispatcherTimer
	{
		private Timer _timer;

		public TimeSpan Interval { get; set; }

		public event EventHandler Tick;

		public void Start()
		{
			Stop();
			_timer = new Timer(delegate { EventHandler tick = Tick; if (tick != null) tick(this, EventArgs.Empty); }, null, Interval, Interval);
		}

		public void Stop()
		{
			if (_timer != null) _timer.Dispose();
			_timer = null;
		}
	}
}
