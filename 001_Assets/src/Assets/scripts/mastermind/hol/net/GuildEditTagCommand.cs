/*
 * Points a command at "guild/edit-tag" under the base endpoint, passing the new tag string, and
 * sets Dismissable.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net {
	public class GuildEditTagCommand : JSONServerCommand {
		public GuildEditTagCommand(ServerCommandCallback callback, string tag) : base(callback, tag) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/edit-tag"); } }
	}
}
