/*
 * Points a command at "guild/kick-member" under the base endpoint, passing the member's id, and
 * sets Dismissable on the command.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildKickMemberServerCommand : JSONServerCommand
	{
		public GuildKickMemberServerCommand(ServerCommandCallback callback, string memberId) : base(callback, memberId) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/kick-member"); } }
	}
}
