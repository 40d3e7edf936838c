using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.leaderboard
{
    /// <summary>
    /// A row of the leaderboard_tier table.
    /// </summary>
    public interface IStaticLeaderboardTier : IStaticModel
    {
        int LeaderboardId { get; }
        int MinRank { get; }
        int MaxRank { get; }
        int LootCategoryGroupId { get; }
    }
}
