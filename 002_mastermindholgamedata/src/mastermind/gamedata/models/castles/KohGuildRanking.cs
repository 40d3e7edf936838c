using mastermind.hol.gamedata.models.common;

namespace mastermind.gamedata.models.castles
{
	/// <summary>
	/// One guild member's score in the running king-of-the-hill event; Name holds the member's
	/// player id.
	/// </summary>
	public class KohGuildRanking : RemoteModel
	{
		public string Name { get; set; }

		public long Score { get; set; }
	}
}
