using System;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.battle.controller;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// Steps of replaying a resumed dungeon before the player takes over.
	/// </summary>
	public enum SimDungeonStates
	{
		None,
		InitBattleSim,
		ConfigureBattle,
		ConfigureBattleComplete,
		SimBattle,
		BattleComplete,
		SimCompletePassToUser,
		Exit
	}

	/// <summary>
	/// One state of the replay state machine SimDungeonCommand runs: what happens on entering it,
	/// and the states it may move to, each with the test that allows the move (tried in order).
	/// </summary>
	internal class SimDungeonStateDef
	{
		public Action<SimDungeonCommand> OnInit { get; set; }
		public Dictionary<SimDungeonStates, Func<SimDungeonCommand, bool>> Transitions { get; set; }
	}
}
