using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.loot
{
    /// <summary>
    /// A row of the loot_category table.
    /// </summary>
    public interface IStaticLootCategory : IStaticModel
    {
        int GroupId { get; }
        int LootId { get; }
        bool IsFeatured { get; }
        IStaticLoot Loot { get; }
    }
}
