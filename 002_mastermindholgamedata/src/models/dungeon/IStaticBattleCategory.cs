/*
 * Read-only view of a battle_category row as implemented by StaticBattleCategory. It links a
 * battle to its dungeon by DungeonId and to loot and raid-boss difficulty data only by group ids,
 * with no resolved objects.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// A row of the battle_category table.
    /// </summary>
    public interface IStaticBattleCategory : IStaticModel
    {
        int DungeonId { get; }
        int BattleNum { get; }
        int BattleGroupId { get; }
        float MinSpawnDelaySeconds { get; }
        List<StaticCurrencyRewardsRef> CurrencyRewards { get; }
        int LootCategoryGroupId { get; }
        int RaidBossDifficultyGroupId { get; }
        string Description { get; }
        string WorldIcon { get; }
    }
}
