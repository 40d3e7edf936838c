using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.raidboss;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.models
{
	public interface IRaidBossListDisplayModel : IBossListDisplayModel
	{
		List<IRaidBossBattleDisplayModel>Battles { get; }
		List<IRaidBossRankingDisplayModel>Rankings { get; }
		List<IRaidBossRewardDisplayModel>Rewards { get; }
		IStaticDungeon StaticDungeon { get; set; }
		void Update(RaidBossDungeonList dungeonList, RaidBossDungeon activeDungeon);
	}
}
