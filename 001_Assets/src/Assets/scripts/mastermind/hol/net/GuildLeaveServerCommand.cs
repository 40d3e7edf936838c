/*
 * Points a command at "guild/leave" with no arguments beyond the callback, and sets Dismissable on
 * it.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildLeaveServerCommand : JSONServerCommand
	{
		public GuildLeaveServerCommand(ServerCommandCallback callback) : base(callback) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/leave"); } }
	}
}
