using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.leaderboard;

namespace Assets.Plugins.mastermind.gamedata.models.leaderboard.view
{
	/// <summary>
	/// One row of a main event's ranking list: a ranked entry (Normal, with Item) or a button
	/// row to fetch another page (with LbPage, the page shown now).
	/// </summary>
	public class MainEventLeaderboardRank : IHolModel
	{
		public LbDisplayRankType DisplayType { get; set; }

		public IStaticLeaderboard StaticLeaderboard { get; set; }

		public LeaderboardItem Item { get; set; }

		public LeaderboardPage LbPage { get; set; }

		/// <summary>
		/// The row is the player (or the player's guild).
		/// </summary>
		public bool IsMe { get; set; }

		public string MenuId
		{
			get
			{
				return Item != null
					? string.Format("{0}_{1}", StaticLeaderboard.Id, Item.Id)
					: string.Format("{0}_{1}_{2}", StaticLeaderboard.Id, DisplayType, LbPage != null ? LbPage.PageNumber : 0);
			}
		}
	}
}
