using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.localization;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// The simulation's side of a fighter: health and stats from its config, its skills, the
	/// affixes on it, where it stands and what it is doing (moving, casting). The Character...
	/// methods are the moments a display subclass shows; here they only keep state.
	/// </summary>
	public class BattleCharacter : IBattleCharacter
	{
		/// <summary>
		/// Distance in yards at which a monster notices a hero, measured from its edge.
		/// </summary>
		public const float AggroRadiusYards = 8f;

		/// <summary>
		/// Walking speed in yards per second at a run speed of 1.
		/// </summary>
		public const float MoveSpeedYardsPerSecond = 4f;

		/// <summary>
		/// Every fighter's mana pool, full at the start of a battle.
		/// </summary>
		public const float MaxMana = 100f;

		/// <summary>
		/// Mana regained per second.
		/// </summary>
		public const float ManaPerSecond = 5f;

		private const float RedirectYards = 0.5f;

		private long _currentHealth;
		private uint _nextAnimationId;
		private uint _nextSfxId;
		private double _globalCooldownEnd;
		private double _now;
		private MMVector3? _moveDestination;
		private readonly List<IBattleSkill> _battleSkills = new List<IBattleSkill>();
		private readonly BattleAffixStack _affixes = new BattleAffixStack();

		/// <summary>
		/// The character's body and animation data, once loaded.
		/// </summary>
		protected AnimationCharacter character;

		public BattleCharacter()
		{
			SummonedBy = new List<IBattleCharacter>();
			Scale = 1f;
			Radius = 0.5f;
			Height = 2f;
			RotateSpeed = 360f;
		}

		public int BattleCharacterID { get; set; }

		public BattleHeroConfig BattleHeroConfig { get; set; }

		public AnimationCharacter Character
		{
			get { return character; }
			set { SetCharacterData(value); }
		}

		public int UniqueId
		{
			get { return BattleHeroConfig != null ? BattleHeroConfig.UniqueId : 0; }
		}

		public string DisplayName
		{
			get
			{
				if (BattleHeroConfig == null)
				{
					return string.Empty;
				}
				if (BattleHeroConfig.StaticMonster != null)
				{
					return LocalizationModel.Instance.Get(BattleHeroConfig.StaticMonster.DisplayName);
				}
				return BattleHeroConfig.StaticHero != null ? LocalizationModel.Instance.Get(BattleHeroConfig.StaticHero.DisplayName) : string.Empty;
			}
		}

		public bool IsPlayer
		{
			get { return BattleHeroConfig != null && BattleHeroConfig.IsPlayer; }
		}

		public MonsterRank MonsterRank
		{
			get { return BattleHeroConfig != null && BattleHeroConfig.StaticMonster != null ? BattleHeroConfig.StaticMonster.Rank : MonsterRank.Normal; }
		}

		public bool IsDead { get; private set; }

		public bool IsSpawning { get; private set; }

		public bool IsSelected { get; set; }

		public bool IsLastDeadCharacter { get; set; }

		public bool DebugLog { get; set; }

		public List<IBattleCharacter> SummonedBy { get; private set; }

		public IBattleCharacter TauntedBy { get; set; }

		public long CurrentHealth
		{
			get { return _currentHealth; }
			set { _currentHealth = Math.Max(0, Math.Min(value, (long)Math.Ceiling(HealthStat()))); }
		}

		public long StartingHealth { get; private set; }

		public float CurrentMana { get; set; }

		public long DamageGiven { get; set; }

		public float HealthStatView
		{
			get { return HealthStat(); }
		}

		/// <summary>
		/// Maximum health: a monster's row value, or the sum of a hero's equipment health.
		/// Never below 1.
		/// </summary>
		public float HealthStat()
		{
			if (BattleHeroConfig == null)
			{
				return 1f;
			}
			if (BattleHeroConfig.StaticMonster != null)
			{
				return Math.Max(1f, BattleHeroConfig.StaticMonster.Health);
			}
			return Math.Max(1f, EquipmentSum(x => x.HealthStat));
		}

		public float DamageStat()
		{
			return EquipmentSum(x => x.AttackStat);
		}

		public float HealingStat()
		{
			return EquipmentSum(x => x.HealingStat);
		}

		public float ManaStat()
		{
			return MaxMana;
		}

		private float EquipmentSum(Func<PlayerEquipment, float> stat)
		{
			if (BattleHeroConfig == null || BattleHeroConfig.Equipment == null)
			{
				return 0f;
			}
			return BattleHeroConfig.Equipment.Sum(stat);
		}

		public MMVector3 Position { get; set; }

		public float Scale { get; set; }

		public float Height { get; protected set; }

		public float Radius { get; set; }

		public float ProjectileOffset { get; protected set; }

		public MMVector3 LocalProjectileOffset
		{
			get { return new MMVector3(0f, ProjectileOffset, 0f); }
		}

		public float RotateSpeed { get; protected set; }

		public float IdleAnimationSpeed
		{
			get { return 1f; }
		}

		public float RunAnimationSpeed
		{
			get { return character != null && character.RunAnimationSpeed > 0 ? character.RunAnimationSpeed : 1f; }
		}

		public IBattleSkill AutoAttackSkill { get; private set; }

		public IBattleCharacter AutoAttackTarget { get; set; }

		public List<IBattleSkill> BattleSkills
		{
			get { return _battleSkills; }
		}

		public BattleAffixStack BattleAffixesModel
		{
			get { return _affixes; }
		}

		public bool IsGlobalCooldownActive()
		{
			return _now < _globalCooldownEnd;
		}

		public double GlobalCooldownSecondsRemaining()
		{
			return Math.Max(0, _globalCooldownEnd - _now);
		}

		public float GetPlayerAggroRadiusYards()
		{
			return AggroRadiusYards;
		}

		/// <summary>
		/// What the character is casting, on what, and when the cast lands.
		/// </summary>
		public BattleSkill CastingSkill { get; private set; }
		public ICommandTarget CastingTarget { get; private set; }
		public double CastEndTime { get; private set; }

		public bool IsMoving
		{
			get { return _moveDestination.HasValue; }
		}

		/// <summary>
		/// A skill the character is walking into range to use.
		/// </summary>
		public BattleSkill PendingSkill { get; set; }

		/// <summary>
		/// A skill whose channel runs until ChannelEndTime.
		/// </summary>
		public BattleSkill ChannelingSkill { get; private set; }
		public double ChannelEndTime { get; private set; }

		/// <summary>
		/// Takes stats, skills and affixes from the config and starts at full health less any
		/// damage taken before the battle. The first skill that is not activatable is the
		/// auto-attack.
		/// </summary>
		public void Initialize(BattleHeroConfig config)
		{
			BattleHeroConfig = config;
			Position = config.Position;
			Scale = config.CharacterScale;
			_battleSkills.Clear();
			AutoAttackSkill = null;
			foreach (LeveledSkill skill in config.GetAllSkills())
			{
				if (skill.StaticSkill == null)
				{
					continue;
				}
				bool isAutoAttack = AutoAttackSkill == null && !skill.StaticSkill.IsActivatable;
				var battleSkill = new BattleSkill(skill, this, isAutoAttack);
				_battleSkills.Add(battleSkill);
				if (isAutoAttack)
				{
					AutoAttackSkill = battleSkill;
				}
			}
			_affixes.Clear();
			foreach (LeveledAffix affix in config.GetAllAffixes())
			{
				_affixes.Add(new BattleAffix(affix, this));
			}
			IsDead = false;
			CurrentMana = ManaStat();
			_currentHealth = Math.Max(1, (long)Math.Ceiling(HealthStat()) - config.StartDamage);
			StartingHealth = _currentHealth;
			ApplyBody();
		}

		/// <summary>
		/// Takes height, radius and projectile height from the loaded animation data, scaled.
		/// </summary>
		public void SetCharacterData(AnimationCharacter characterData)
		{
			character = characterData;
			ApplyBody();
		}

		private void ApplyBody()
		{
			if (character == null)
			{
				return;
			}
			Height = Scale * character.ScaledHeight;
			Radius = Scale * character.ScaledRadius;
			ProjectileOffset = Scale * character.ProjectileOffset;
		}

		/// <summary>
		/// Advances skill clocks, drops affixes that ran out and walks toward the move target.
		/// </summary>
		public virtual void Update(double now, double deltaSeconds)
		{
			_now = now;
			foreach (IBattleSkill skill in _battleSkills)
			{
				((BattleSkill)skill).Update(now);
			}
			_affixes.RemoveExpired(now);
			if (!IsDead)
			{
				CurrentMana = Math.Min(ManaStat(), CurrentMana + (float)(ManaPerSecond * deltaSeconds));
			}
			if (_moveDestination.HasValue && !IsDead)
			{
				IBattleCharacter self = this;
				MMVector3 destination = _moveDestination.Value;
				MMVector3 offset = destination - self.Position;
				float distance = offset.magnitude;
				float step = (float)(MoveSpeedYardsPerSecond * RunAnimationSpeed * deltaSeconds);
				if (distance <= step)
				{
					self.Position = destination;
					_moveDestination = null;
					self.CharacterMoveComplete();
				}
				else
				{
					self.Position = self.Position + offset * (step / distance);
				}
			}
		}

		/// <summary>
		/// Walks toward destination. A walk already under way is only redirected once the
		/// destination has moved by more than RedirectYards, so following a moving target does not
		/// restart the walk every step.
		/// </summary>
		public void MoveTo(MMVector3 destination)
		{
			IBattleCharacter self = this;
			if (!_moveDestination.HasValue || MMVector3.Distance(_moveDestination.Value, destination) > RedirectYards)
			{
				_moveDestination = destination;
				self.RotateTowards(destination);
				self.CharacterMoveStart(destination);
			}
		}

		public void StopMoving()
		{
			if (_moveDestination.HasValue)
			{
				_moveDestination = null;
				((IBattleCharacter)this).CharacterMoveComplete();
			}
		}

		public void BeginCast(BattleSkill skill, ICommandTarget target, double now)
		{
			StopMoving();
			CastingSkill = skill;
			CastingTarget = target;
			CastEndTime = now + skill.CastTimeSeconds();
			PendingSkill = null;
			CurrentMana -= skill.ManaCost();
			skill.StartCooldown(now);
			_globalCooldownEnd = now + skill.GlobalCooldownSeconds();
			IBattleCharacter self = this;
			self.RotateTowards(target.Position);
			self.CharacterCastStart(target.Position, skill, now);
		}

		public void EndCast()
		{
			CastingSkill = null;
			CastingTarget = null;
		}

		public void BeginChannel(BattleSkill skill, double now)
		{
			ChannelingSkill = skill;
			ChannelEndTime = now + skill.Skill.StaticSkill.ChannelingTimeSeconds;
			((IBattleCharacter)this).CharacterChannelingStart(skill);
		}

		public void EndChannel()
		{
			if (ChannelingSkill != null)
			{
				BattleSkill skill = ChannelingSkill;
				ChannelingSkill = null;
				((IBattleCharacter)this).CharacterChannelingComplete(skill);
			}
		}

		public void AddAffix(LeveledAffix affix, double now)
		{
			_affixes.Add(new BattleAffix(affix, this, now));
		}

		public virtual void CharacterDied()
		{
			IsDead = true;
			_moveDestination = null;
			PendingSkill = null;
			EndCast();
			ChannelingSkill = null;
		}

		public virtual void Reanimate()
		{
			IsDead = false;
		}

		public virtual void RotateTowards(MMVector3 lookTowards)
		{
		}

		public virtual uint CharacterAnimationStart(MMVector3 target, string name, Func<float> animationSpeed, int priority)
		{
			return ++_nextAnimationId;
		}

		public virtual void CharacterAnimationStop(uint animationId)
		{
		}

		public virtual uint CharacterSoundFxStart(List<IStaticSoundFx> sfxList)
		{
			return ++_nextSfxId;
		}

		public virtual void CharacterSoundFxStop(uint sfxId)
		{
		}

		public virtual void CharacterScaleStart(float scalePercent, double duration)
		{
		}

		public virtual void CharacterScaleStop()
		{
		}

		public virtual void CharacterMoveStart(MMVector3 destination)
		{
		}

		public virtual void CharacterMoveComplete()
		{
		}

		public virtual void CharacterCastStart(MMVector3 target, IBattleSkill battleSkill, double now)
		{
		}

		public virtual void CharacterCastComplete(IBattleSkill battleSkill, double now)
		{
		}

		public virtual void CharacterChannelingStart(IBattleSkill battleSkill)
		{
		}

		public virtual void CharacterChannelingComplete(IBattleSkill battleSkill)
		{
		}

		public virtual void CharacterCharge(MMVector3 target, float chargeSpeed)
		{
		}

		public virtual void CharacterIdle()
		{
		}

		public virtual void CharacterKnockback()
		{
		}

		public virtual void CharacterKnockbackComplete()
		{
		}

		public virtual void CharacterEffectMissed(LeveledEffect effect, IBattleCharacter caster)
		{
		}

		public virtual void CharacterEffectResisted(LeveledEffect effect, IBattleCharacter caster)
		{
		}

		public virtual void CharacterReceivedCriticalEffect(LeveledEffect effect, IBattleCharacter caster)
		{
		}

		public virtual void CharacterTargeted()
		{
		}

		public virtual void CharacterUntargeted()
		{
		}

		public virtual void CharacterSpawnStart()
		{
			IsSpawning = true;
		}

		public virtual void CharacterSpawnComplete()
		{
			IsSpawning = false;
		}

		public override string ToString()
		{
			return string.Format("{0}#{1}", DisplayName, BattleCharacterID);
		}
	}
}
