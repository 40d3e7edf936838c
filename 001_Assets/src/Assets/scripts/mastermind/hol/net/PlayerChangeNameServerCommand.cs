/*
 * Points a command at "player/change-name" under the base endpoint, with the requested name as its
 * only argument.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net {
	public class PlayerChangeNameServerCommand : JSONServerCommand {

		public PlayerChangeNameServerCommand(ServerCommandCallback callback, string name): base(callback, name) {}
		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/change-name"); } }
	}

}
