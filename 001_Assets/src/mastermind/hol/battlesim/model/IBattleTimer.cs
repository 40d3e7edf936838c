using System;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// The battle clock. It advances in fixed steps of StepSeconds, as many as the frame time
	/// times TimeScale allows, so the same inputs always give the same battle whatever the frame
	/// rate. It never runs past TickMax steps over the dungeon (TotalTicks).
	/// </summary>
	public interface IBattleTimer
	{
		BattleTime Now { get; }
		int TimeScale { get; set; }
		int TickMax { get; set; }
		int TotalTicks { get; set; }
		bool IsRunning { get; }
		double StepSeconds { get; }
		event Action<double, double> OnStep;
		void StartTimer();
		void StopTimer();
		void Reset();
		void Advance(double frameSeconds);
	}

	/// <summary>
	/// A moment on the battle clock: the steps run and the seconds they make.
	/// </summary>
	public class BattleTime
	{
		public int Tick { get; set; }
		public double Elapsed { get; set; }
	}

	/// <summary>
	/// What drives the battle clock from the engine's frames.
	/// </summary>
	public interface IBattleTimerImplementation
	{
		Action<double> OnFrame { get; set; }
	}
}
