using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.gamedata.models.harvester
{
	/// <summary>
	/// The player's mines and when (unix seconds) the list should be fetched again, as one
	/// server result object.
	/// </summary>
	public class PlayerHarvesterList : RemoteModel
	{
		public List<PlayerHarvester> Harvesters { get; set; }

		public int NextRefreshTime { get; set; }
	}
}
