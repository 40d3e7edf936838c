/*
 * Declares a harvester row: harvest length in hours, currency rewards, a loot category group id, a
 * rarity row, a minimum stealable percentage and the ids of claim sound and visual effects.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.gamedata.models.harvester
{
    /// <summary>
    /// A row of the harvester table.
    /// </summary>
    public interface IStaticHarvester : IStaticModel
    {
        float HarvestDurationHours { get; }
        List<StaticCurrencyRewardsRef> CurrencyRewards { get; }
        int LootCategoryGroupId { get; }
        IStaticRarity Rarity { get; }
        float MinStealablePercent { get; }
        List<int> ClaimSfx { get; }
        List<int> ClaimVfx { get; }
    }
}
