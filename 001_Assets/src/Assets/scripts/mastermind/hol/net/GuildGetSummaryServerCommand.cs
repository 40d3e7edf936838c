/*
 * Points a command at "guild/get-summary" under the base endpoint, with the id of the guild to
 * summarize.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net {
	public class GuildGetSummaryServerCommand : JSONServerCommand {

		public GuildGetSummaryServerCommand(ServerCommandCallback callback, string guildId): base(callback, guildId) {}
		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/get-summary"); } }
	}

}
