using mastermind.hol.gamedata.models.common;

namespace Assets.Plugins.mastermind.gamedata.models.castles
{
	/// <summary>
	/// A king-of-the-hill reward waiting to be claimed: Name identifies the event it was earned
	/// in, Score the coins it pays.
	/// </summary>
	public class KohPlayerReward : RemoteModel
	{
		public string Name { get; set; }

		public long Score { get; set; }
	}
}
