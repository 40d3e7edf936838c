namespace mastermind.gamedata.models.common
{
	/// <summary>
	/// The origin of one earned reward. Only the id that fits the source type is set: the goal
	/// of a Goal, the crate item of a Crate or Gacha, the leaderboard of an Event, the dungeon of
	/// a Dungeon, the store product of an IapPurchase. AutoClaimed rewards were granted without
	/// the player claiming them and are not shown.
	/// </summary>
	public class Source
	{
		public SourceType SourceType { get; set; }
		public bool AutoClaimed { get; set; }
		public int GoalId { get; set; }
		public int CrateId { get; set; }
		public int LeaderboardId { get; set; }
		public int DungeonId { get; set; }
		public string IapProductId { get; set; }
	}
}
