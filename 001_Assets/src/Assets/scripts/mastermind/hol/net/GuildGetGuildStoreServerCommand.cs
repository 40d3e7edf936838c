/*
 * Points a command at "guild/get-guild-store" with no arguments beyond the callback, setting
 * BlockInput to false and Dismissable to true.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildGetGuildStoreServerCommand : JSONServerCommand
	{
		public GuildGetGuildStoreServerCommand(ServerCommandCallback callback) : base(callback) 
		{
			this.BlockInput = false;
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/get-guild-store"); } }
	}
}
