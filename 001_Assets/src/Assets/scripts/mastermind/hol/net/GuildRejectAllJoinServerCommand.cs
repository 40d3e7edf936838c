/*
 * Points a command at "guild/reject-all-join" with no arguments beyond the callback, and sets
 * Dismissable on the command.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildRejectAllJoinServerCommand : JSONServerCommand
	{
		public GuildRejectAllJoinServerCommand(ServerCommandCallback callback) : base(callback) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/reject-all-join"); } }
	}
}
