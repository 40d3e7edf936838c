using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.gamedata.models.harvester
{
	/// <summary>
	/// Other players' mines the player may raid, and those of a player to take revenge on, as
	/// one server result object.
	/// </summary>
	public class PlayerHarvesterPvpMatchList : RemoteModel
	{
		public List<PlayerHarvesterBattleListItem> HarvesterBattleList { get; set; }

		public List<PlayerHarvesterBattleListItem> RevengeBattleList { get; set; }

		/// <summary>
		/// Unix seconds at which the battle list should be fetched again.
		/// </summary>
		public int BattleListNextRefreshTime { get; set; }
	}
}
