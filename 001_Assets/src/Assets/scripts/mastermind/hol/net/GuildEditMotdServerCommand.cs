/*
 * Points a command at "guild/edit-motd" under the base endpoint, passing the new message text, and
 * sets Dismissable on the command.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net {
	public class GuildEditMotdServerCommand : JSONServerCommand {
		public GuildEditMotdServerCommand(ServerCommandCallback callback, string message) : base(callback, message) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/edit-motd"); } }
	}
}
