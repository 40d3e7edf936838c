/*
 * Declares a Koh castle row: its act as an id and as a row, its world locations and world icon, a
 * cluster id with a bonus, a GetClusterBonus method taking a cluster count, and per-minute
 * currency rewards.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.gamedata.models.castles
{
    /// <summary>
    /// A row of the koh_castle table.
    /// </summary>
    public interface IStaticKohCastle : IStaticModel
    {
        int ActId { get; }
        IStaticAct Act { get; }
        List<IStaticWorldLocation> WorldLocations { get; }
        int ClusterId { get; }
        float ClusterBonus { get; }
        List<StaticCurrencyRewardsRef> CurrencyRewardsPerMinute { get; }
        float GetClusterBonus(int clusterCount);
        string WorldIcon { get; }
    }
}
