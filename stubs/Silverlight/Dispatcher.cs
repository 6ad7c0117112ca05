// Stand-in for Silverlight's System.Windows.Threading.Dispatcher and DispatcherTimer. Silverlight runs
// the application on one UI thread: background completions and timer ticks are queued to it. Here the
// host makes its own thread the UI thread: it installs a Dispatcher as the SynchronizationContext and
// runs what was queued with RunUntilIdle. A timer started on a thread without one ticks on a thread-pool
// thread.
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace System.Windows.Threading
{
	public class Dispatcher : SynchronizationContext
	{
		private readonly Queue<Action> _queue = new Queue<Action>();
		private int _nOperations;

		public override void Post(SendOrPostCallback a_callback, object a_state)
		{
			lock (_queue)
			{
				_queue.Enqueue(delegate { a_callback(a_state); });
				Monitor.PulseAll(_queue);
			}
		}

		public override void OperationStarted()
		{
			Interlocked.Increment(ref _nOperations);
		}

		public override void OperationCompleted()
		{
			lock (_queue)
			{
				_nOperations--;
				Monitor.PulseAll(_queue);
			}
		}

		/// <summary>
		/// Runs the queued work on the calling thread until nothing is queued and no background
		/// operation is pending; false when a_nMilliseconds pass first.
		/// </summary>
		public bool RunUntilIdle(int a_nMilliseconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (true)
			{
				Action work;
				lock (_queue)
				{
					if (_queue.Count == 0)
					{
						long nLeft = a_nMilliseconds - watch.ElapsedMilliseconds;
						if (_nOperations == 0) return true;
						if (nLeft <= 0) return false;
						Monitor.Wait(_queue, (int)nLeft);
						continue;
					}
					work = _queue.Dequeue();
				}
				work();
			}
		}
	}

	public class DispatcherTimer
	{
		private Timer _timer;

		public TimeSpan Interval { get; set; }

		public event EventHandler Tick;

		public void Start()
		{
			Stop();
			SynchronizationContext dispatcher = SynchronizationContext.Current as Dispatcher;
			_timer = new Timer(delegate
			{
				if (dispatcher != null) dispatcher.Post(delegate { RaiseTick(); }, null);
				else RaiseTick();
			}, null, Interval, Interval);
		}

		public void Stop()
		{
			if (_timer != null) _timer.Dispose();
			_timer = null;
		}

		private void RaiseTick()
		{
			EventHandler tick = Tick;
			if (tick != null) tick(this, EventArgs.Empty);
		}
	}
}
