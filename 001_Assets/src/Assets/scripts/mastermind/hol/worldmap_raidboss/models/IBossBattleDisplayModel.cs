/*
 * Read-only display data shared by raid and personal boss battles: name, description, icon,
 * difficulties, currency rewards, loot group, total health, a damage total and whether it is
 * complete.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.raidboss;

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
