/*
 * Points a command at "dungeon/reset-attempts" under the base endpoint, passing a dungeon group id
 * as its only argument.
 */
using mastermind.hol.gamedata.net;

namespace mastermind.hol.net {
	public class ResetDungeonAttemptsServerCommand : JSONServerCommand {
		public ResetDungeonAttemptsServerCommand(ServerCommandCallback callback, int dungeonGroupId): base(callback, dungeonGroupId) {}
		protected override string EndPoint { get { return string.Format("{0}/{1}", base.EndPoint, "dungeon/reset-attempts"); } }
	}

}
