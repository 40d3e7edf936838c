/*
 * Points a command at "guild/reject-join" under the base endpoint, passing the requester's id, and
 * sets Dismissable on the command.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildRejectJoinServerCommand : JSONServerCommand
	{
		public GuildRejectJoinServerCommand(ServerCommandCallback callback, string requesterId)
			: base(callback, requesterId) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/reject-join"); } }
	}
}
