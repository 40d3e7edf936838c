using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace Assets.Plugins.mastermind.gamedata.models.castles
{
	/// <summary>
	/// The player's unclaimed king-of-the-hill rewards, as one server result object.
	/// </summary>
	public class KohPlayerRewardList : RemoteModel
	{
		public List<KohPlayerReward> PlayerRewards { get; set; }
	}
}
