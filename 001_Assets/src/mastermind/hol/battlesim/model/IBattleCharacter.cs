/*
 * Declares what the battle simulation needs from a fighter: side and identity, health and stats,
 * placement, skills and targets, and the Character calls the model makes to report events.
 * CharacterAnimationStart and CharacterSoundFxStart return a uint, which the matching stop call
 * takes to name what it stops.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// A fighter in the battle simulation: a hero or a monster built from a BattleHeroConfig.
	/// The model changes it only through this interface, so a subclass that hides a property
	/// (as the display character does) sees every change.
	/// </summary>
	public interface IBattleCharacter
	{
		/// <summary>
		/// Set by the battle model when the character is added, starting at 1 in each battle.
		/// </summary>
		int BattleCharacterID { get; set; }
		int UniqueId { get; }
		BattleHeroConfig BattleHeroConfig { get; set; }
		AnimationCharacter Character { get; set; }
		MonsterRank MonsterRank { get; }
		string DisplayName { get; }
		bool IsPlayer { get; }
		/// <summary>
		/// The model changes life state only through CharacterDied and Reanimate.
		/// </summary>
		bool IsDead { get; }
		bool IsSpawning { get; }
		bool IsSelected { get; set; }
		bool IsLastDeadCharacter { get; set; }
		bool DebugLog { get; set; }
		/// <summary>
		/// Filled by the model for summoned characters: the direct summoner first, then that
		/// summoner's chain.
		/// </summary>
		List<IBattleCharacter> SummonedBy { get; }
		/// <summary>
		/// When the model picks targets, the taunter overrides AutoAttackTarget. It also blocks
		/// move orders and is cleared when the taunter dies.
		/// </summary>
		IBattleCharacter TauntedBy { get; set; }

		/// <summary>
		/// The model adds healing and subtracts damage through this setter, then reads the value
		/// back to count the damage dealt.
		/// </summary>
		long CurrentHealth { get; set; }
		long StartingHealth { get; }
		float CurrentMana { get; set; }
		float HealthStatView { get; }
		/// <summary>
		/// HealthStat is the full health that a revive sets, rounded up; heal skills target only
		/// allies below it.
		/// </summary>
		float HealthStat();
		float DamageStat();
		float HealingStat();
		float ManaStat();
		long DamageGiven { get; set; }

		MMVector3 Position { get; set; }
		float Scale { get; set; }
		float Height { get; }
		float Radius { get; set; }
		float ProjectileOffset { get; }
		MMVector3 LocalProjectileOffset { get; }
		float RotateSpeed { get; }
		float IdleAnimationSpeed { get; }
		float RunAnimationSpeed { get; }

		IBattleSkill AutoAttackSkill { get; }
		IBattleCharacter AutoAttackTarget { get; set; }
		/// <summary>
		/// May include the auto-attack skill; the model leaves out entries flagged IsAutoAttack
		/// when it picks skills on its own.
		/// </summary>
		List<IBattleSkill> BattleSkills { get; }
		BattleAffixStack BattleAffixesModel { get; }
		bool IsGlobalCooldownActive();
		double GlobalCooldownSecondsRemaining();
		/// <summary>
		/// Read only for monsters: the gap between the two edges within which they notice a hero.
		/// </summary>
		float GetPlayerAggroRadiusYards();

		void Initialize(BattleHeroConfig config);
		/// <summary>
		/// Called on every Step for every character, before any of them acts, with the absolute
		/// battle time.
		/// </summary>
		void Update(double now, double deltaSeconds);
		void CharacterDied();
		void Reanimate();
		void RotateTowards(MMVector3 lookTowards);
		uint CharacterAnimationStart(MMVector3 target, string name, Func<float> animationSpeed, int priority);
		void CharacterAnimationStop(uint animationId);
		uint CharacterSoundFxStart(List<IStaticSoundFx> sfxList);
		void CharacterSoundFxStop(uint sfxId);
		void CharacterScaleStart(float scalePercent, double duration);
		void CharacterScaleStop();
		void CharacterMoveStart(MMVector3 destination);
		void CharacterMoveComplete();
		void CharacterCastStart(MMVector3 target, IBattleSkill battleSkill, double now);
		void CharacterCastComplete(IBattleSkill battleSkill, double now);
		void CharacterChannelingStart(IBattleSkill battleSkill);
		void CharacterChannelingComplete(IBattleSkill battleSkill);
		void CharacterCharge(MMVector3 target, float chargeSpeed);
		void CharacterIdle();
		void CharacterKnockback();
		void CharacterKnockbackComplete();
		void CharacterEffectMissed(LeveledEffect effect, IBattleCharacter caster);
		void CharacterEffectResisted(LeveledEffect effect, IBattleCharacter caster);
		void CharacterReceivedCriticalEffect(LeveledEffect effect, IBattleCharacter caster);
		void CharacterTargeted();
		void CharacterUntargeted();
		void CharacterSpawnStart();
		/// <summary>
		/// CharacterSpawnStart is called at setup for delayed characters, and
		/// CharacterSpawnComplete from Step once battle time reaches the delay.
		/// </summary>
		void CharacterSpawnComplete();
	}
}
