using System;
using System.Collections.Generic;
using mastermind.hol.battlesim.model;
using UnityEngine;
using mastermind.core.util;
using strange.extensions.signal.impl;
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.battle.controller;

namespace mastermind.hol.battle
{
	/// <summary>
	/// StrangeIoC signals for battle events. Listeners bind to the parameter types listed, so
	/// changing a type argument breaks every dispatch and every listener of that signal.
	/// </summary>
	public class AnimationCompleteSignal : Signal<String>{}

	public class TappedGameObjectsSignal : Signal<List<Tuple<GameObject, Vector3>>>{}

	public class SetArenaBoundsSignal : Signal<float, float>{}

	public class DraggedCameraSignal : Signal<Touch>{}

	public class PinchedCameraSignal : Signal<List<Touch>>{}

	public class SkillTappedSignal : Signal<IBattleSkill> {}

	public class SkillSelectedSignal : Signal<IBattleSkill> {}

	public class SkillEnqueuedSignal : Signal<IBattleSkill> {}

	public class SkillTargetedSignal : Signal<IBattleSkill, ICommandTarget> {}

	public class RetreatDungeonSignal : Signal<IGameMode, QuitDungeonParams> {}

	public class LeaderSelectedSignal : Signal<IBattleCharacter> {}

	public class AutobattleSelectedSignal : Signal {}

	public class LeaderUnselectedSignal : Signal<IHolBattleCharacter> {}

	public class CharacterDiedSignal : Signal<IBattleCharacter> {}

	public class LastCharacterDeathCompleteSignal : Signal<IBattleCharacter> {}

	public class AutoAttackTargetChangedSignal : Signal<IHolBattleCharacter>{}

	public class SimDungeonSignal : Signal<SimDungeonConfig> {}

	public class UnloadDungeonSignal : Signal<IGameMode> {}

	public class RetreatDungeonToEquipmentSignal : Signal<IGameMode,QuitDungeonParams>{}

	/// <summary>
	/// The lifecycle signals below go in order: configure, ready, start, started. Completed marks
	/// the point where the final battle container state can be saved.
	/// </summary>
	public class UnloadDungeonToEquipmentSignal : Signal<IGameMode,QuitDungeonParams>{}

	// battle lifecycle signals

	// occurs when all is loaded into scene
	// there should be no need for any asyn operations at that point
	public class BattleConfigureSignal : Signal {}

	// battle is completely loaded and configured, ready to start
	public class BattleReadySignal : Signal {}

	// completion of battle, final battle container state can be stored when this step is reached
	public class BattleCompletedSignal : Signal {}

	// explicit signal to start the battle sim
	public class BattleStartSignal : Signal {}

	// battle has actually started
	public class BattleStartedSignal : Signal {}

	// battle has been paused
	public class BattlePausedSignal : Signal {}

}
