using System;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// A skill in the hands of one character for one battle. Times are battle-clock seconds; the
	/// owning character passes the clock in through Update. Range, power, startup delay, global
	/// cooldown and target windows come from the static skill row.
	/// </summary>
	public class BattleSkill : IBattleSkill
	{
		/// <summary>
		/// Reach of a skill whose row sets no range: close combat.
		/// </summary>
		public const float MeleeRangeYards = 2f;

		private double _now;
		private double _cooldownEnd;

		public BattleSkill(LeveledSkill skill, IBattleCharacter caster, bool isAutoAttack)
		{
			Skill = skill;
			Caster = caster;
			IsAutoAttack = isAutoAttack;
		}

		public IBattleCharacter Caster { get; private set; }

		public LeveledSkill Skill { get; private set; }

		public bool IsAutoAttack { get; private set; }

		/// <summary>
		/// The static row with the fields the simulation reads beyond the shared interface.
		/// </summary>
		public StaticSkill Row
		{
			get { return Skill.StaticSkill as StaticSkill; }
		}

		/// <summary>
		/// A taunted character can only auto-attack; its other skills show as silenced.
		/// </summary>
		public bool IsSilencedView
		{
			get { return !IsAutoAttack && Caster.TauntedBy != null; }
		}

		public float CastTimeScalarStatView
		{
			get { return 1f; }
		}

		/// <summary>
		/// Last time the skill went off, for channel progress.
		/// </summary>
		public double LastCastTime { get; private set; }

		/// <summary>
		/// Part of the channel time already used up before the channel began (none here).
		/// </summary>
		public double ChannelDurationOffset { get; private set; }

		/// <summary>
		/// The caster is casting this skill now.
		/// </summary>
		public bool IsCasting
		{
			get
			{
				var caster = Caster as BattleCharacter;
				return caster != null && caster.CastingSkill == this;
			}
		}

		/// <summary>
		/// The caster is walking into range to use this skill.
		/// </summary>
		public bool IsMoving
		{
			get
			{
				var caster = Caster as BattleCharacter;
				return caster != null && caster.IsMoving && caster.PendingSkill == this;
			}
		}

		public float ManaCostView
		{
			get { return ManaCost(); }
		}

		/// <summary>
		/// Mana the skill takes at the start of its cast.
		/// </summary>
		public float ManaCost()
		{
			return (float)Math.Max(0, Skill.BaseManaCost);
		}

		public double CastTimeSecondsRemaining()
		{
			var caster = Caster as BattleCharacter;
			return caster != null && caster.CastingSkill == this ? Math.Max(0, caster.CastEndTime - _now) : 0;
		}

		public void Update(double now)
		{
			_now = now;
		}

		public bool IsDisabled()
		{
			return Caster.IsDead || Caster.IsSpawning || IsSilencedView || Caster.CurrentMana < ManaCost();
		}

		public bool IsCooldownActive()
		{
			return _now < _cooldownEnd;
		}

		public bool IsStartupDelayActive()
		{
			return _now < StartupDelaySeconds();
		}

		public double CastTimeSeconds()
		{
			return Math.Max(0, Skill.BaseCastTimeSeconds);
		}

		public double CooldownSeconds()
		{
			return Math.Max(0, Skill.BaseCooldownSeconds);
		}

		public double CooldownSecondsRemaining()
		{
			return Math.Max(0, _cooldownEnd - _now);
		}

		public double StartupDelaySecondsRemaining()
		{
			return Math.Max(0, StartupDelaySeconds() - _now);
		}

		/// <summary>
		/// Startup delay at the skill's level, between the row's min and max level values.
		/// </summary>
		public double StartupDelaySeconds()
		{
			StaticSkill row = Row;
			if (row == null)
			{
				return 0;
			}
			double fraction = row.MaxLevel <= row.MinLevel ? 0 : Math.Max(0, Math.Min(1, (Skill.Level - row.MinLevel) / (double)(row.MaxLevel - row.MinLevel)));
			return row.MinLevelStartupDelaySeconds + (row.MaxLevelStartupDelaySeconds - row.MinLevelStartupDelaySeconds) * fraction;
		}

		public float RangeYards()
		{
			StaticSkill row = Row;
			if (row == null || float.IsInfinity(row.MaxRangeYards) || row.MaxRangeYards <= 0)
			{
				return IsAutoAttack ? MeleeRangeYards : float.PositiveInfinity;
			}
			return row.MaxRangeYards;
		}

		public double GlobalCooldownSeconds()
		{
			StaticSkill row = Row;
			return row == null ? 0 : row.GlobalCooldownSeconds;
		}

		public int Priority
		{
			get { return Row == null ? 0 : Row.Priority; }
		}

		/// <summary>
		/// Amount of one hit or heal: the row's base amount plus its scalar times the caster's
		/// damage stat (healing stat for skills aimed at allies).
		/// </summary>
		public float Power(bool healing)
		{
			StaticSkill row = Row;
			float stat = healing ? Caster.HealingStat() : Caster.DamageStat();
			if (row == null)
			{
				return stat;
			}
			return row.PowerBaseAmount + row.PowerScalar * stat;
		}

		/// <summary>
		/// Whether a target's health (in percent of its maximum) lies in the row's window.
		/// </summary>
		public bool AcceptsTargetHealth(IBattleCharacter target)
		{
			StaticSkill row = Row;
			if (row == null)
			{
				return true;
			}
			float max = target.HealthStat();
			float percent = max > 0 ? 100f * target.CurrentHealth / max : 0f;
			return percent >= row.MinTargetHealthPercent && percent <= row.MaxTargetHealthPercent;
		}

		public void StartCooldown(double now)
		{
			LastCastTime = now;
			_cooldownEnd = now + CooldownSeconds();
		}

		public override string ToString()
		{
			return string.Format("BattleSkill {0} L{1} of {2}", Skill.StaticId, Skill.Level, Caster);
		}
	}
}
