using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.loot
{
    /// <summary>
    /// A row of the loot table.
    /// </summary>
    public interface IStaticLoot : IStaticModel
    {
        LootType Type { get; }
        int RewardId { get; }
        int Quantity { get; }
        string FeaturedLootDescription { get; }
        IStaticRarity Rarity { get; }
    }
}
