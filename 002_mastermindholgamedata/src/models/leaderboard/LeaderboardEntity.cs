namespace mastermind.hol.gamedata.models.leaderboard
{
	/// <summary>
	/// What a leaderboard ranks: players or guilds.
	/// </summary>
	public enum LeaderboardEntity
	{
		Player = 0,
		Guild = 1,
	}
}
