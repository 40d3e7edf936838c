/*
 * Points a command at "guild/get-join-list" with only the callback, turning BlockInput off and
 * Dismissable on for the command.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildGetJoinListServerCommand : JSONServerCommand
	{
		public GuildGetJoinListServerCommand(ServerCommandCallback callback) : base(callback) 
		{
			this.BlockInput = false;
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/get-join-list"); } }
	}
}
