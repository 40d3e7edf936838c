using System;
using System.Collections.Generic;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.raidboss;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.models
{
	public interface IRaidBossBattleDisplayModel : IBossBattleDisplayModel
	{
		bool IsComplete { get; }
		void Update(BossBattleBase remoteBattle);
	}
}
