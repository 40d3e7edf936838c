namespace mastermind.hol.gamedata.models.leaderboard
{
    /// <summary>
    /// A row of the leaderboard table.
    /// </summary>
    public interface IStaticLeaderboard : IStaticLimitedModel
    {
        LeaderboardEntity Entity { get; }
        string Description { get; }
        string Icon { get; }
        string MetricName { get; }
        string FeaturedRewardTitle { get; }
        string FeaturedRewardDescription { get; }
    }
}
