/*
 * Points a command at "player/end-harvester-pvp-battle", passing the match unique id,
 * controlled-hero dictionaries, version string, battle result string and entry time in that order.
 * It also sets SuppressDataReloadPopup on the command.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.net;

namespace mastermind.hol.net
{
	public class HarvesterEndPvpServerCommand: JSONServerCommand
	{
		public HarvesterEndPvpServerCommand(ServerCommandCallback callback, int pvpMatchUniqueId, List<Dictionary<string, int>> heroesControlled, string version, string battleResult, int timeEntered) : 
		base(callback
			, pvpMatchUniqueId
			, heroesControlled
			, version
			, battleResult
			, timeEntered) 
		{ 
			this.SuppressDataReloadPopup = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/end-harvester-pvp-battle"); } }
	}
}
