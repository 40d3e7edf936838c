namespace Assets.Plugins.mastermind.gamedata.models.guild
{
	/// <summary>
	/// The upgrade rank reached for one static item through the guild store.
	/// </summary>
	public class GuildItemRank
	{
		public int StaticItemId { get; set; }

		public int Rank { get; set; }
	}
}
