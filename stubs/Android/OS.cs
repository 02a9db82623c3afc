// Stands in for Android.OS, with the main looper that runs the app's posts; not Android.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Stubs.Device;

namespace Android.OS
{
	public interface IBinder
	{
	}

	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		internal object this[string key]
		{
			get { object value; return _values.TryGetValue(key, out value) ? value : null; }
			set { _values[key] = value; }
		}

		public string GetString(string key) { return this[key] as string; }
		public void PutString(string key, string value) { this[key] = value; }
		public double GetDouble(string key) { return this[key] is double d ? d : 0; }
		public void PutDouble(string key, double value) { this[key] = value; }
		public float GetFloat(string key) { return this[key] is float f ? f : 0; }
		public void PutFloat(string key, float value) { this[key] = value; }
	}

	public class Handler : Java.Lang.Object
	{
		public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis)
		{
			// Every handler posts to the main looper here, whatever thread made it, where Android
			// uses the looper of the creating thread.
			MainLooper.Post(r.Run, delayMillis, Tuple.Create(this, r));
			return true;
		}

		public void RemoveCallbacks(Java.Lang.IRunnable r)
		{
			MainLooper.Remove(Tuple.Create(this, r));
		}
	}

	public abstract class AsyncTask : Java.Lang.Object
	{
		protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);

		protected virtual void OnPostExecute(Java.Lang.Object result)
		{
		}

		/// <summary>
		/// A second Execute of the same task runs it again here; Android throws
		/// IllegalStateException instead.
		/// </summary>
		public AsyncTask Execute(params Java.Lang.Object[] @params)
		{
			MainLooper.RunInBackground(() => DoInBackground(@params), result => OnPostExecute(result));
			return this;
		}
	}
}

namespace Stubs.Device
{
	/// <summary>
	/// The main thread's queue: posts, delayed posts and the results of background work run in
	/// turn on the thread that calls RunUntilIdle.
	/// </summary>
	public static class MainLooper
	{
		class Message
		{
			public long Due, Order;
			public object Token;
			public Action Action;
		}

		static readonly object Lock = new object();
		static readonly List<Message> Queue = new List<Message>();
		static readonly Stopwatch Clock = Stopwatch.StartNew();
		static long _order;
		static int _background;

		internal static void Post(Action action, long delayMillis = 0, object token = null)
		{
			lock (Lock) {
				Queue.Add(new Message { Due = Clock.ElapsedMilliseconds + delayMillis, Order = _order++, Token = token, Action = action });
				Monitor.PulseAll(Lock);
			}
		}

		internal static void Remove(object token)
		{
			lock (Lock)
				Queue.RemoveAll(m => Equals(m.Token, token));
		}

		internal static void RunInBackground<T>(Func<T> work, Action<T> then)
		{
			lock (Lock)
				_background++;
			Task.Run(() => {
				var result = work();
				lock (Lock) {
					_background--;
					Post(() => then(result));
				}
			});
		}

		/// <summary>
		/// Runs messages as they fall due, waiting for background work and, unless told not to, for
		/// delayed messages, until nothing is left.
		/// </summary>
		public static void RunUntilIdle(bool waitForDelayed = true)
		{
			while (true) {
				Message next;
				lock (Lock) {
					next = Queue.OrderBy(m => m.Due).ThenBy(m => m.Order).FirstOrDefault();
					if (next == null && _background == 0)
						return;
					var wait = next == null ? 1000 : next.Due - Clock.ElapsedMilliseconds;
					if (wait > 0 && !waitForDelayed && _background == 0)
						return;
					if (wait > 0) {
						Monitor.Wait(Lock, (int)wait);
						continue;
					}
					Queue.Remove(next);
				}
				next.Action();
			}
		}

		internal static bool Pending
		{
			get { lock (Lock) return Queue.Count > 0 || _background > 0; }
		}

		internal static void Clear()
		{
			lock (Lock)
				Queue.Clear();
		}
	}
}
