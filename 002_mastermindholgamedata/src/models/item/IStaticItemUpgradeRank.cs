/*
 * A read-only contract for one upgrade rank row on IStaticModel: group id, rank and level, one
 * upgrade cost and a list of further costs.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.item
{
    /// <summary>
    /// A row of the item_upgrade_rank table.
    /// </summary>
    public interface IStaticItemUpgradeRank : IStaticModel
    {
        int GroupId { get; }
        int Rank { get; }
        int Level { get; }
        StaticCurrencyRewardsRef UpgradeCost { get; }
        List<StaticCurrencyRewardsRef> Costs { get; }
    }
}
