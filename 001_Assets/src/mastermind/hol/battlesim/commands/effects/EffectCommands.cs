using System;
using mastermind.core.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.commands.effects
{
	/// <summary>
	/// How an effect reaches its target.
	/// </summary>
	public enum EffectBehavior
	{
		Instant,
		Projectile
	}

	/// <summary>
	/// An effect on its way, run by the battle clock.
	/// </summary>
	public interface IEffectCommand
	{
		bool IsComplete { get; }
		void Start(double now);
		void Update(double now, double deltaSeconds);
		void Stop();
	}

	public class EffectCommandMap : CommandClassMap
	{
		private static readonly EffectCommandMap _instance = new EffectCommandMap();

		public static EffectCommandMap Instance
		{
			get { return _instance; }
		}
	}

	/// <summary>
	/// An effect that flies from Origin to Target at a fixed speed and lands when it arrives.
	/// </summary>
	public class ProjectileEffectCommand : IEffectCommand
	{
		public const float ProjectileSpeedYardsPerSecond = 20f;

		private double _startTime;
		private double _travelSeconds;

		protected bool projectileFinished;

		public LeveledEffect Effect { get; private set; }

		public IBattleCharacter Caster { get; private set; }

		public ICommandTarget Target { get; private set; }

		public ICommandTarget Origin { get; private set; }

		/// <summary>
		/// Runs once when the projectile lands.
		/// </summary>
		public Action OnArrived { get; set; }

		/// <summary>
		/// 0 at launch, 1 on arrival.
		/// </summary>
		public float ProjectilePercentCompletion { get; private set; }

		public bool IsComplete { get; private set; }

		public void Initialize(LeveledEffect effect, IBattleCharacter caster, ICommandTarget target, ICommandTarget origin)
		{
			Effect = effect;
			Caster = caster;
			Target = target;
			Origin = origin;
		}

		public virtual void Start(double now)
		{
			_startTime = now;
			_travelSeconds = MMVector3.Distance(Origin.Position, Target.Position) / ProjectileSpeedYardsPerSecond;
			ProjectilePercentCompletion = 0f;
		}

		public virtual void Update(double now, double deltaSeconds)
		{
			if (IsComplete)
			{
				return;
			}
			double elapsed = now - _startTime;
			ProjectilePercentCompletion = _travelSeconds <= 0 ? 1f : (float)Math.Min(1.0, elapsed / _travelSeconds);
			if (ProjectilePercentCompletion >= 1f)
			{
				projectileFinished = true;
				IsComplete = true;
				if (OnArrived != null)
				{
					OnArrived();
				}
			}
		}

		/// <summary>
		/// Drops the projectile; it never lands.
		/// </summary>
		public virtual void Stop()
		{
			IsComplete = true;
		}

		public override string ToString()
		{
			return string.Format("ProjectileEffectCommand {0} from {1}", Effect != null ? Effect.StaticEffectId : 0, Caster);
		}
	}
}
