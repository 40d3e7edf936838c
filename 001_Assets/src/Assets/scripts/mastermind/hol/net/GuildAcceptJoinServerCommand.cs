/*
 * Points a command at "guild/accept-join" under the base endpoint, sending the requester's id, and
 * sets Dismissable on the command.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildAcceptJoinServerCommand : JSONServerCommand
	{
		public GuildAcceptJoinServerCommand(ServerCommandCallback callback, string requesterId)
			: base(callback, requesterId) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/accept-join"); } }
	}
}
