/*
 * Points a command at "player/quit-harvester-pvp-battle", passing the match unique id,
 * controlled-hero dictionaries and the playerLost flag in that order. It also sets
 * SuppressDataReloadPopup.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.net;

namespace mastermind.hol.net
{
	public class HarvesterQuitPvpBattleServerCommand : JSONServerCommand
	{
		public HarvesterQuitPvpBattleServerCommand(ServerCommandCallback callback, int pvpMatchUniqueId, List<Dictionary<string, int>> heroesControlled, bool playerLost) : base(callback, pvpMatchUniqueId, heroesControlled, playerLost) 
		{
			this.SuppressDataReloadPopup = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/quit-harvester-pvp-battle"); } }
	}
}
