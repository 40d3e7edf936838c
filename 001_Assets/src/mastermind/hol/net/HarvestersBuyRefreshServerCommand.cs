/*
 * Points a command at "harvester/buy-refresh" under the base endpoint, passing null as the only
 * argument after the callback.
 */
using mastermind.hol.gamedata.net;

namespace mastermind.hol.net {
	public class HarvestersBuyRefreshServerCommand: JSONServerCommand {
		
		public HarvestersBuyRefreshServerCommand (ServerCommandCallback callback): base (callback, null) {
		}
		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "harvester/buy-refresh"); } }
	}
	
}
