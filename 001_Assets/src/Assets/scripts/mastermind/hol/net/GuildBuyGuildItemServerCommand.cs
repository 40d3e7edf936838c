/*
 * Points a command at "guild/buy-guild-item", passing the item id and then the amount to the base
 * constructor, and sets Dismissable on the command.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildBuyGuildItemServerCommand : JSONServerCommand
	{
		public GuildBuyGuildItemServerCommand(ServerCommandCallback callback, int itemId, int amount)
			: base(callback, itemId, amount) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/buy-guild-item"); } }
	}
}
