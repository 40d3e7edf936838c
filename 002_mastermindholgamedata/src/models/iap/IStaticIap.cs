/*
 * A read-only view of one iap row on IStaticLimitedModel: product id, icon, display order, two
 * lists of currency reward references and a loot category group id.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.iap
{
    /// <summary>
    /// A row of the iap table.
    /// </summary>
    public interface IStaticIap : IStaticLimitedModel
    {
        string ProductId { get; }
        string Icon { get; }
        int DisplayOrder { get; }
        List<StaticCurrencyRewardsRef> CurrencyRewards { get; }
        List<StaticCurrencyRewardsRef> DisplayBaseCurrencyReward { get; }
        int LootCategoryGroupId { get; }
    }
}
