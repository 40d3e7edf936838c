using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.leaderboard
{
	/// <summary>
	/// The player's standing on one running or finished leaderboard: its server name (LbName),
	/// the static leaderboard it belongs to, rank (0 while unranked), score, and whether the
	/// final reward was claimed.
	/// </summary>
	public class LeaderboardInfo : RemoteModel
	{
		public string LbName { get; set; }

		public int StaticLeaderboardId { get; set; }

		public int Rank { get; set; }

		public long Score { get; set; }

		public bool RewardsClaimed { get; set; }
	}
}
