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
	public interface IBossListDisplayModel
	{
		IBossBattleDisplayModel ActiveBattle { get; }
		DungeonCooldownInfo CooldownInfo { get; set; }
		string DisplayLimitedTimeText { get; }
		IStaticDungeon StaticDungeon { get; }
	}
}
