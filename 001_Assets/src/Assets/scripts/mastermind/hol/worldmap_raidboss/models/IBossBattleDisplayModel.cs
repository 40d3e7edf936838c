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
	public interface IBossBattleDisplayModel
	{
		List<StaticCurrencyRewardsRef>CurrencyRewards { get; }
		long Damage { get; }
		string Description { get; }
		List<IStaticRaidBossDifficulty>Difficulties { get; }
		string DisplayName { get; }
		string Icon { get; }
		bool IsComplete { get; }
		int LootCategoryGroupId { get; }
		int TotalHealth { get; }
	}
}
