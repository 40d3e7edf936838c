/*
 * Points a command at "guild/upgrade-item-rank" under the base endpoint, passing the item id, and
 * sets Dismissable on the command.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildUpgradeItemRankServerCommand : JSONServerCommand
	{
		public GuildUpgradeItemRankServerCommand(ServerCommandCallback callback, int itemId) : base(callback, itemId)
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/upgrade-item-rank"); } }
	}
}
