using System;

namespace mastermind.hol.battlesim.model
{
	public class BattleTimer : IBattleTimer
	{
		public const double DefaultStepSeconds = 0.05;

		private readonly BattleTime _now = new BattleTime();
		private double _pendingSeconds;

		public BattleTimer(int timeScale, IBattleTimerImplementation implementation)
		{
			TimeScale = timeScale;
			TickMax = int.MaxValue;
			StepSeconds = DefaultStepSeconds;
			if (implementation != null)
			{
				implementation.OnFrame = Advance;
			}
		}

		public BattleTime Now
		{
			get { return _now; }
		}

		public int TimeScale { get; set; }

		public int TickMax { get; set; }

		public bool IsRunning { get; private set; }

		/// <summary>
		/// Steps run over the whole dungeon; TickMax bounds this count.
		/// </summary>
		public int TotalTicks { get; set; }

		public double StepSeconds { get; private set; }

		public event Action<double, double> OnStep;

		public void StartTimer()
		{
			IsRunning = true;
		}

		public void StopTimer()
		{
			IsRunning = false;
			_pendingSeconds = 0;
		}

		/// <summary>
		/// Back to step 0 for the next battle; the dungeon's step count carries on.
		/// </summary>
		public void Reset()
		{
			_now.Tick = 0;
			_now.Elapsed = 0;
			_pendingSeconds = 0;
		}

		/// <summary>
		/// Runs the steps a frame of frameSeconds buys at the current TimeScale; the remainder waits
		/// for the next frame. A step may stop the timer, which ends the loop.
		/// </summary>
		public void Advance(double frameSeconds)
		{
			if (!IsRunning)
			{
				return;
			}
			_pendingSeconds += frameSeconds * Math.Max(0, TimeScale);
			while (IsRunning && _pendingSeconds >= StepSeconds && TotalTicks < TickMax)
			{
				_pendingSeconds -= StepSeconds;
				_now.Tick++;
				TotalTicks++;
				_now.Elapsed = _now.Tick * StepSeconds;
				if (OnStep != null)
				{
					OnStep(_now.Elapsed, StepSeconds);
				}
			}
			if (TotalTicks >= TickMax)
			{
				_pendingSeconds = 0;
			}
		}
	}
}
