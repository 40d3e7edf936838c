/*
 * A read-only contract for one item row on IStaticLimitedModel: display fields, cost lists, group
 * ids, and links to rarity, skill and hero class. Its query methods answer questions about costs
 * per currency and upgrade rank, store and guild store prices, and upgrade ranks. The current-rank
 * lookups take the guild's item ranks as input.
 */
using System.Collections.Generic;
using Assets.Plugins.mastermind.gamedata.models.guild;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.item
{
    /// <summary>
    /// A row of the item table.
    /// </summary>
    public interface IStaticItem : IStaticLimitedModel
    {
        ItemType Type { get; }
        string DisplayIcon { get; }
        string Description { get; }
        string PluralDisplayName { get; }
        List<StaticAffixGroup> Affixes { get; }
        int BaseEnhanceXp { get; }
        double DurationHours { get; }
        double VipModeDurationHours { get; }
        double MaxDurationHours { get; }
        List<StaticCurrencyRewardsRef> Costs { get; }
        bool InStore { get; }
        int LootCategoryGroupId { get; }
        int UpgradeRankGroupId { get; }
        int DungeonId { get; }
        IStaticRarity Rarity { get; }
        IStaticSkill StaticSkill { get; }
        IStaticHero HeroClass { get; }
        List<int> HowToGet { get; }
        bool IsEnchant();
        bool HasLoot();
        bool HasRank();
        bool HasGuildStoreCost();
        /// <summary>
        /// The cost is looked up per currency type and per upgrade rank, and the caller supplies
        /// both.
        /// </summary>
        int GetCost(CurrencyType type, IStaticItemUpgradeRank rank);
        /// <summary>
        /// InAppNotificationManager counts an item in the gem store badge only when this is above
        /// 0, and does the same with the guild store and restock costs.
        /// </summary>
        int GetStoreCost();
        int GetGuildStoreCost();
        int GetUpgradeRank(List<GuildItemRank> itemRanks);
        IStaticItemUpgradeRank GetCurrentUpgradeRank(List<GuildItemRank> itemRanks);
        IStaticItemUpgradeRank GetNextUpgradeRank();
        int GetGuildRestockCost();
        int DisplayOrder { get; }
        bool IsMaterial();
        bool IsEvolveMaterial();
    }
}
