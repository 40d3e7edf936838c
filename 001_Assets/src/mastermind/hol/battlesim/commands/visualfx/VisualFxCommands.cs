using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.commands.visualfx
{
	public enum VisualFxBattleCommandState
	{
		NotStarted,
		Running,
		Stopped
	}

	/// <summary>
	/// A set of visual effects shown for a while at battle positions.
	/// </summary>
	public interface IVisualFxCommand
	{
		bool IsComplete { get; }
		void Start(double now);
		void Update(double now, double deltaSeconds);
		void Stop();
	}

	public class VisualFxCommandMap : CommandClassMap
	{
		private static readonly VisualFxCommandMap _instance = new VisualFxCommandMap();

		public static VisualFxCommandMap Instance
		{
			get { return _instance; }
		}
	}

	/// <summary>
	/// Visual effects of a caster on a target. Each effect is placed by its row's location
	/// (caster, target or effect origin, at the feet, middle or head) plus its offset. Without a
	/// display subclass the command simply lasts as long as its longest beam and fade.
	/// </summary>
	public class VisualFxCommand : IVisualFxCommand
	{
		private double _startTime;

		public IBattleCharacter Caster { get; private set; }

		public ICommandTarget Target { get; private set; }

		public ICommandTarget EffectOrigin { get; private set; }

		public LeveledEffect Effect { get; private set; }

		public List<IStaticVisualFx> StaticVisualFxList { get; private set; }

		public VisualFxBattleCommandState VisualFxBattleCommandState { get; protected set; }

		public bool IsComplete
		{
			get { return VisualFxBattleCommandState == VisualFxBattleCommandState.Stopped; }
		}

		/// <summary>
		/// Radius of the effect's area, if it has one.
		/// </summary>
		public float RadiusYards
		{
			get { return Effect != null && Effect.StaticEffect != null ? Effect.StaticEffect.RadiusYards : 0f; }
		}

		/// <summary>
		/// Current positions of the effects, one per entry of StaticVisualFxList, read live so
		/// effects can follow moving characters.
		/// </summary>
		public List<MMVector3> VfxPositions
		{
			get { return GetVfxPositions(); }
		}

		public void Initialize(IBattleCharacter caster, ICommandTarget target, ICommandTarget effectOrigin, LeveledEffect effect, List<IStaticVisualFx> staticVisualFxList)
		{
			Caster = caster;
			Target = target;
			EffectOrigin = effectOrigin ?? new CharacterCommandTarget(caster);
			Effect = effect;
			StaticVisualFxList = staticVisualFxList ?? new List<IStaticVisualFx>();
			VisualFxBattleCommandState = VisualFxBattleCommandState.NotStarted;
		}

		public virtual void Start(double now)
		{
			_startTime = now;
			VisualFxBattleCommandState = VisualFxBattleCommandState.Running;
		}

		public virtual void Update(double now, double deltaSeconds)
		{
			if (VisualFxBattleCommandState == VisualFxBattleCommandState.NotStarted)
			{
				Start(now);
			}
			if (VisualFxBattleCommandState == VisualFxBattleCommandState.Running && now - _startTime >= DurationSeconds())
			{
				Stop();
			}
		}

		public virtual void Stop()
		{
			VisualFxBattleCommandState = VisualFxBattleCommandState.Stopped;
		}

		private double DurationSeconds()
		{
			double duration = 0;
			foreach (IStaticVisualFx visualFx in StaticVisualFxList)
			{
				duration = Math.Max(duration, visualFx.BeamDurationSeconds + visualFx.FadeTimeSeconds);
			}
			return duration;
		}

		public List<MMVector3> GetVfxPositions()
		{
			var positions = new List<MMVector3>();
			foreach (IStaticVisualFx visualFx in StaticVisualFxList)
			{
				positions.Add(PositionFor(visualFx.Location) + visualFx.Offset);
			}
			return positions;
		}

		private MMVector3 PositionFor(VisualFxLocation location)
		{
			switch (location)
			{
				case VisualFxLocation.CasterPosition:
					return Caster.Position;
				case VisualFxLocation.CasterCenterPosition:
				case VisualFxLocation.CasterBone:
					return Caster.Position + new MMVector3(0f, Caster.Height * 0.5f, 0f);
				case VisualFxLocation.CasterHeadPosition:
					return Caster.Position + new MMVector3(0f, Caster.Height, 0f);
				case VisualFxLocation.CasterBulletOrigin:
					return Caster.Position + Caster.LocalProjectileOffset;
				case VisualFxLocation.TargetPosition:
					return Target.Position;
				case VisualFxLocation.TargetHeadPosition:
					return Target.Position + new MMVector3(0f, Target.Character != null ? Target.Character.Height : 0f, 0f);
				case VisualFxLocation.EffectOrigin:
					return EffectOrigin.VfxPosition;
				default:
					return Target.VfxPosition;
			}
		}

		public override string ToString()
		{
			return string.Format("VisualFxCommand({0} fx from {1})", StaticVisualFxList != null ? StaticVisualFxList.Count : 0, Caster);
		}
	}
}
