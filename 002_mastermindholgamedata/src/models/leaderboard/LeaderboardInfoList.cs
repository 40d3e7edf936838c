using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.leaderboard
{
	/// <summary>
	/// The player's standing on every leaderboard, as one server result object.
	/// </summary>
	public class LeaderboardInfoList : RemoteModel
	{
		public List<LeaderboardInfo> Leaderboards { get; set; }
	}
}
