/*
 * Points a command at "guild/change-leader" under the base endpoint, passing the chosen member's
 * id, and sets Dismissable on the command.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildChangeLeaderServerCommand : JSONServerCommand
	{
		public GuildChangeLeaderServerCommand(ServerCommandCallback callback, string memberId) : base(callback, memberId) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/change-leader"); } }
	}
}
