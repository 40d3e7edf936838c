/*
 * Points a command at "player/get-harvester-battle-list", passing the BuyRefresh flag as its only
 * argument after the callback.
 */
using mastermind.hol.gamedata.net;

namespace mastermind.hol.net {
	public class HarvesterGetBattleListServerCommand : JSONServerCommand {

		public HarvesterGetBattleListServerCommand (ServerCommandCallback callback, bool BuyRefresh) : base(callback, BuyRefresh) { }

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/get-harvester-battle-list"); } }
	}
}
