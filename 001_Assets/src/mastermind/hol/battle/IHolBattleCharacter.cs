/*
 * Extends the simulation's fighter with its Unity side: the scene GameObject, a facing point, bone
 * lookup by name, and strange signals that the figure's views listen to. Most signals carry the
 * character as their first argument, so one listener can serve many characters. The animation and
 * sound stop signals take a uint id, which matches the id given back by CharacterAnimationStart or
 * CharacterSoundFxStart on IBattleCharacter.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.battle;
using strange.extensions.signal.impl;
using UnityEngine;

namespace mastermind.hol.battle
{
	/// <summary>
	/// A battle character with a figure in the scene: the simulation's character plus the figure,
	/// its bones and the signals that tell the figure's views what the character does.
	/// </summary>
	public interface IHolBattleCharacter : IBattleCharacter
	{
		GameObject gameObject { get; set; }
		Vector3 LookTowards { get; set; }
		Transform GetBoneTransform(string boneName);

		Signal<IHolBattleCharacter, Vector3, CharacterAnimationRequest> animationStartSignal { get; }
		Signal<IHolBattleCharacter, uint> animationStopSignal { get; }
		Signal<IHolBattleCharacter, List<IStaticSoundFx>, uint> AudioSfxStartSignal { get; }
		Signal<IHolBattleCharacter, uint> AudioSfxStopSignal { get; }
		Signal<IHolBattleCharacter, Vector3> MoveCharacterStartSignal { get; }
		Signal<IHolBattleCharacter> MoveCharacterCompleteSignal { get; }
		Signal<IHolBattleCharacter> killCharacterSignal { get; }
		Signal<IHolBattleCharacter> idleCharacterSignal { get; }
		Signal<IHolBattleCharacter, Vector3, IBattleSkill> CastStartCharacterSignal { get; }
		Signal<IHolBattleCharacter, IBattleSkill> CastCompleteCharacterSignal { get; }
		/// <summary>
		/// The channel signals carry only the skill, so a listener must already know which
		/// character it is bound to.
		/// </summary>
		Signal<IBattleSkill> ChannelStartCharacterSignal { get; }
		Signal<IBattleSkill> ChannelCompleteCharacterSignal { get; }
		Signal<IHolBattleCharacter, Vector3, float> chargeCharacterSignal { get; }
		Signal<IHolBattleCharacter, FloatyTextType, string, string> floatyTextSignal { get; }
		/// <summary>
		/// These signals carry no arguments, so a listener learns only that the event happened to
		/// the character that owns the signal.
		/// </summary>
		Signal characterTargetedSignal { get; }
		Signal characterUntargetedSignal { get; }
		Signal CharacterSpawnCompleteSignal { get; }
		Signal CharacterSpawnStartSignal { get; }
		Signal<IHolBattleCharacter> OnHeroSelectedSignal { get; }
		Signal<IHolBattleCharacter> OnHeroUnselectedSignal { get; }
		Signal<IHolBattleCharacter> ReanimateSignal { get; }
		Signal<IHolBattleCharacter> OnAutoAttackTargetChanged { get; }
		/// <summary>
		/// The float travels with the target point, as it does on chargeCharacterSignal.
		/// </summary>
		Signal<IHolBattleCharacter, Vector3, float> RotateCharacterSignal { get; }
	}
}
