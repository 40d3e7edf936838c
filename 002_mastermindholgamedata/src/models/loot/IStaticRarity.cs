using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.loot
{
    /// <summary>
    /// A row of the rarity table.
    /// </summary>
    public interface IStaticRarity : IStaticModel
    {
        string MMStyle { get; }
    }
}
