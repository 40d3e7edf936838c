// Replacement for StrangeIoC (headless, written from the game's callers): signals with 0 to 4 values.
// Listeners added during a dispatch wait for the next one; listeners removed during a dispatch are not
// called any more. Adding the same delegate twice keeps one. The command binder listens to a signal
// through CommandListeners with the dispatched values as an object[].
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
	public abstract class BaseSignal
	{
		sealed class Entry
		{
			public Delegate callback;
			public bool once;
			public bool removed;
		}

		readonly List<Entry> listeners = new List<Entry>();
		readonly List<Action<object[]>> commandListeners = new List<Action<object[]>>();

		/// <summary>The declared types of the dispatched values, in order.</summary>
		internal readonly Type[] valueTypes;

		protected BaseSignal(params Type[] valueTypes) { this.valueTypes = valueTypes; }

		protected void Add(Delegate callback, bool once)
		{
			if (callback == null)
				return;
			foreach (var e in listeners)
				if (e.callback.Equals(callback))
					return;
			// One entry per delegate covers both kinds, so a callback already added with
			// AddListener is not added again by AddOnce; StrangeIoC keeps listeners and
			// once-listeners apart, so the same callback can be in both.
			listeners.Add(new Entry { callback = callback, once = once });
		}

		protected void Remove(Delegate callback)
		{
			for (int i = 0; i < listeners.Count; i++)
				if (listeners[i].callback.Equals(callback))
				{
					listeners[i].removed = true;
					listeners.RemoveAt(i);
					return;
				}
		}

		public void RemoveAllListeners()
		{
			foreach (var e in listeners)
				e.removed = true;
			listeners.Clear();
		}

		internal void AddCommandListener(Action<object[]> listener) { commandListeners.Add(listener); }
		internal void RemoveCommandListener(Action<object[]> listener) { commandListeners.Remove(listener); }

		/// <summary>
		/// Once-listeners run in their add order among the others here; StrangeIoC calls all
		/// regular listeners first, then the once-listeners, then the command-side listeners.
		/// </summary>
		protected void Fire(object[] values, Action<Delegate> call)
		{
			foreach (var e in listeners.ToArray())
			{
				if (e.removed)
					continue;
				if (e.once)
					Remove(e.callback);
				call(e.callback);
			}
			foreach (var listener in commandListeners.ToArray())
				if (commandListeners.Contains(listener))
					listener(values);
		}
	}

	public class Signal : BaseSignal
	{
		public Signal() : base() { }
		public void AddListener(Action callback) { Add(callback, false); }
		public void AddOnce(Action callback) { Add(callback, true); }
		public void RemoveListener(Action callback) { Remove(callback); }
		public void Dispatch() { Fire(new object[0], d => ((Action)d)()); }
	}

	public class Signal<T> : BaseSignal
	{
		public Signal() : base(typeof(T)) { }
		public void AddListener(Action<T> callback) { Add(callback, false); }
		public void AddOnce(Action<T> callback) { Add(callback, true); }
		public void RemoveListener(Action<T> callback) { Remove(callback); }
		public void Dispatch(T t) { Fire(new object[] { t }, d => ((Action<T>)d)(t)); }
	}

	public class Signal<T, U> : BaseSignal
	{
		public Signal() : base(typeof(T), typeof(U)) { }
		public void AddListener(Action<T, U> callback) { Add(callback, false); }
		public void AddOnce(Action<T, U> callback) { Add(callback, true); }
		public void RemoveListener(Action<T, U> callback) { Remove(callback); }
		public void Dispatch(T t, U u) { Fire(new object[] { t, u }, d => ((Action<T, U>)d)(t, u)); }
	}

	public class Signal<T, U, V> : BaseSignal
	{
		public Signal() : base(typeof(T), typeof(U), typeof(V)) { }
		public void AddListener(Action<T, U, V> callback) { Add(callback, false); }
		public void AddOnce(Action<T, U, V> callback) { Add(callback, true); }
		public void RemoveListener(Action<T, U, V> callback) { Remove(callback); }
		public void Dispatch(T t, U u, V v) { Fire(new object[] { t, u, v }, d => ((Action<T, U, V>)d)(t, u, v)); }
	}

	public class Signal<T, U, V, W> : BaseSignal
	{
		public Signal() : base(typeof(T), typeof(U), typeof(V), typeof(W)) { }
		public void AddListener(Action<T, U, V, W> callback) { Add(callback, false); }
		public void AddOnce(Action<T, U, V, W> callback) { Add(callback, true); }
		public void RemoveListener(Action<T, U, V, W> callback) { Remove(callback); }
		public void Dispatch(T t, U u, V v, W w) { Fire(new object[] { t, u, v, w }, d => ((Action<T, U, V, W>)d)(t, u, v, w)); }
	}
}
