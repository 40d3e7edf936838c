/*
 * Points a command at "player/get-active-koh" with null as its only argument. BlockInput follows
 * the optional flag, which defaults to false.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net {
	public class GetActiveKohServerCommand : JSONServerCommand {
		public GetActiveKohServerCommand(ServerCommandCallback callback, bool blockInput = false) : base(callback, null) { BlockInput = blockInput; }
		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/get-active-koh"); } }
	}

}
