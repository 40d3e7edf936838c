/*
 * Points a command at "player/finish-tutorial", passing null as the only argument after the
 * callback.
 */
using mastermind.hol.gamedata.net;

namespace mastermind.hol.net {
	public class CompleteTutorialServerCommand : JSONServerCommand {
		public CompleteTutorialServerCommand(ServerCommandCallback callback) : base(callback, null) { }
		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/finish-tutorial"); } }
	}

}
