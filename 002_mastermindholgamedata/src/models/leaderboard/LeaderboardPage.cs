using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.leaderboard
{
	/// <summary>
	/// One page of a leaderboard (LbName), numbered from 0, as one server result object.
	/// </summary>
	public class LeaderboardPage : RemoteModel
	{
		public string LbName { get; set; }

		public int PageNumber { get; set; }

		public bool HasNextPage { get; set; }

		public List<LeaderboardItem> Items { get; set; }
	}
}
