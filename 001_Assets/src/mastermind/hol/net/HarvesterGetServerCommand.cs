/*
 * Points a command at "harvester/get-all" under the base endpoint, passing null as the only
 * argument after the callback.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.net {
	public class HarvesterGetServerCommand : JSONServerCommand {

	    public HarvesterGetServerCommand(ServerCommandCallback callback) : base(callback, null) { }

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "harvester/get-all"); } }
	}

}
