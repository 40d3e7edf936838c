namespace mastermind.hol.gamedata.models.leaderboard
{
    /// <summary>
    /// How a leaderboard row shows its rank.
    /// </summary>
    public enum LbDisplayRankType
    {
        Normal = 0,
        Next = 1,
    }
}
