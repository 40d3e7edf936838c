using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.player;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.leaderboard
{
	/// <summary>
	/// One row of a leaderboard: the ranked player or guild (Id), its rank and score.
	/// </summary>
	public class LeaderboardItem : RemoteModel
	{
		public string Id { get; set; }

		public string EntityName { get; set; }

		public string GuildTag { get; set; }

		public int Rank { get; set; }

		public long Score { get; set; }

		[JsonIgnore]
		public string DisplayEntityName
		{
			get { return PlayerInfo.GetDisplayPlayerName(GuildTag, EntityName); }
		}

		[JsonIgnore]
		public override string MenuId
		{
			get { return Id; }
		}
	}
}
