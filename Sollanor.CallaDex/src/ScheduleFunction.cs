/*
 * Runs a wrapped Function over and over on a background thread: once right away, then again after
 * each Interval, which defaults to one hour. Setting On to true starts a new thread, aborting any
 * old one first; setting it to false aborts the thread. Changing Interval while On restarts the
 * thread, so the function runs again immediately.
 */
using System;
using System.Threading;

namespace Sollanor.CallaDex
{
	public class ScheduleFunction : Function
	{
		private Thread thread;
		private TimeSpan interval;
		public Function Function;

		private bool on = false;

		public ScheduleFunction(Function function) : base(typeof(object),typeof(object))
		{
			interval = TimeSpan.FromHours(1);
			Function = function;
		}

		public TimeSpan Interval
		{
			get 
			{
				return interval;
			}
			set
			{
				interval = value;
				if (On && thread != null)
				{
					thread.Abort();
					thread = null;
					thread = new Thread(new ThreadStart(TimerThread));
					thread.IsBackground = true;
					thread.Start();
				}
			}
		}

		public bool On
		{
			get
			{
				return on;
			}
			set 
			{
				on = value;
				if (on)
				{
					if (thread != null)
					{
						thread.Abort();
						thread = null;
					}
					thread = new Thread(new ThreadStart(TimerThread));
					thread.IsBackground = true;
					thread.Start();
				}
				else
				{
					if (thread != null)
					{
						thread.Abort();
						thread = null;
					}
				}
			}
		}

		private void TimerThread()
		{
			while (true)
			{
				Function.Run();
				// The interval is cast to int milliseconds, so it must stay below about 24.8 days.
				Thread.Sleep((int) Interval.TotalMilliseconds);
			}
		}
	}
}
