/*
 * Points a command at "guild/get-guild-info" with only the callback. It turns BlockInput off and
 * Dismissable on.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildGetInfoServerCommand : JSONServerCommand
	{
		public GuildGetInfoServerCommand(ServerCommandCallback callback) : base(callback) 
		{
			this.Dismissable = true;
			this.BlockInput = false;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/get-guild-info"); } }
	}
}
