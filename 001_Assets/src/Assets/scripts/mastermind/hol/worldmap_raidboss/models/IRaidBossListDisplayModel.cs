/*
 * Raid boss list display data: battles, guild member rankings and rewards, with Update taking the
 * dungeon list and the active dungeon.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.raidboss;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.models
{
    public interface IRaidBossListDisplayModel : IBossListDisplayModel
    {
        List<IRaidBossBattleDisplayModel>Battles { get; }
        List<IRaidBossRankingDisplayModel>Rankings { get; }
        List<IRaidBossRewardDisplayModel>Rewards { get; }
        void Update(RaidBossDungeonList dungeonList, RaidBossDungeon activeDungeon);
    }
}
