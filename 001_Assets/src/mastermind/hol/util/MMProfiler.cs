/*
 * Estimates frame rate, enabled through a public flag. Frames and time accumulate over an interval
 * taken from a game property. When an interval passes, the rate for that interval is averaged with
 * the previous estimate.
 */
using mastermind.core;
using mastermind.core.util;
using mastermind.hol.gamedata.models.property;
using UnityEngine;

namespace mastermind.hol.util
{
	public class MMProfiler : MonoBehaviour
	{
		[HideInInspector]
		public bool EnableFPSCounter = false;

		int _frameCount = 0;
		float _dt = 0.0f;
		float _fps = 0.0f;
		/// <summary>
		/// A value of -1 means Awake has not run yet, and Update resets its counters until it has.
		/// </summary>
		float _updateInterval = -1.0f;

		static MMProfiler _instance;
		public static MMProfiler Instance {
			get	{
				return _instance;
			}
		}

		protected void Awake()
		{
			_instance = this;
			_updateInterval = 1.0f / StaticGameProp.AndroidProfilerUpdatesPerSecond;
		}

		void Update()
		{
			if (_updateInterval < 0 || !EnableFPSCounter) {
				_frameCount = 0;
				_dt = 0;
				return;
			}
			_frameCount ++;
			_dt += Time.deltaTime;
			if (_dt > _updateInterval) {
				// The estimate halves toward each new reading. With a previous 60 fps and 10
				// frames in 0.2 s (50 fps), the result is 55.
				_fps += _frameCount / _dt;
				_fps *= 0.5f;
				_frameCount = 0;
				// Only one interval is subtracted, so leftover time carries into the next window.
				_dt -= _updateInterval;
			}
		}

		public float GetAverageFPS()
		{
			return _fps;
		}
	}
}
