/*
 * A read-only contract for one player level row on IStaticModel: the level, three resource
 * maximums and two harvester cost references.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.player
{
    /// <summary>
    /// A row of the player_level table.
    /// </summary>
    public interface IStaticPlayerLevel : IStaticModel
    {
        int Level { get; }
        int MaxEnergy { get; }
        int MaxStamina { get; }
        int MaxSpirit { get; }
        StaticCurrencyRewardsRef HarvesterRefreshCost { get; }
        StaticCurrencyRewardsRef HarvesterBattleListRefreshCost { get; }
    }
}
