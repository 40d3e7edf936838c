using System;
using System.Collections.Generic;
using UnityEngine;

namespace mastermind.gamedata.util
{
	/// <summary>
	/// A behaviour that lives for the whole run. It runs actions queued from any thread on the
	/// main thread, in the order they were queued, during its next Update, and it hosts the
	/// coroutines of objects that are not behaviours themselves (commands, models).
	/// </summary>
	public class ThreadHelper : MonoBehaviour
	{
		private static readonly object _queueLock = new object();
		private static readonly Queue<Action> _queue = new Queue<Action>();
		private static ThreadHelper _instance;

		/// <summary>
		/// The live helper; the first use creates it on an object of its own that survives scene
		/// loads.
		/// </summary>
		public static ThreadHelper Instance
		{
			get
			{
				if (_instance == null)
				{
					var go = new GameObject("ThreadHelper");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<ThreadHelper>();
				}

				return _instance;
			}
		}

		/// <summary>
		/// Queues the action to run on the main thread at the helper's next Update.
		/// </summary>
		public static void DispatchOnMainThread(Action action)
		{
			if (action == null)
			{
				return;
			}

			lock (_queueLock)
			{
				_queue.Enqueue(action);
			}

			if (_instance == null)
			{
				// Only reached on the main thread in practice: the first request is made there.
				var helper = Instance;
			}
		}

		protected void Awake()
		{
			if (_instance == null)
			{
				_instance = this;
			}
		}

		protected void Update()
		{
			while (true)
			{
				Action action;
				lock (_queueLock)
				{
					if (_queue.Count == 0)
					{
						return;
					}

					action = _queue.Dequeue();
				}

				try
				{
					action();
				}
				catch (Exception e)
				{
					mastermind.core.util.Logger.Error("ThreadHelper: queued action failed: {0}", e);
				}
			}
		}

		protected void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
