/*
 * Read-only contract for a PvP league row: rank, icon and display multiplier, plus a soft currency
 * reward and a loot category group id, each read through a StaticEventField<float>.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.pvp
{
    /// <summary>
    /// A row of the pvp_league table.
    /// </summary>
    public interface IStaticPvpLeague : IStaticModel
    {
        int Rank { get; }
        string Icon { get; }
        string DisplayMultiplier { get; }
        StaticEventField<float> SoftCurrencyReward { get; }
        StaticEventField<float> LootCategoryGroupId { get; }
    }
}
