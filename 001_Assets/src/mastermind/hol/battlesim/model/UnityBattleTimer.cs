using System;
using UnityEngine;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// Feeds the engine's frame time to the battle clock from a component's Update.
	/// </summary>
	public class UnityBattleTimer : MonoBehaviour, IBattleTimerImplementation
	{
		public Action<double> OnFrame { get; set; }

		/// <summary>
		/// Puts the driver on a new child of parent; with keepAlive it survives scene loads.
		/// </summary>
		public static IBattleTimerImplementation Create(Transform parent, bool keepAlive)
		{
			var timerObject = new GameObject("UnityBattleTimer");
			timerObject.transform.parent = parent;
			if (keepAlive && parent == null)
			{
				DontDestroyOnLoad(timerObject);
			}
			return timerObject.AddComponent<UnityBattleTimer>();
		}

		private void Update()
		{
			if (OnFrame != null)
			{
				OnFrame(Time.deltaTime);
			}
		}
	}
}
