/*
 * Points a command at "item/buy" under the base endpoint, giving the base constructor the item id
 * and then the quantity.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net {
	public class BuyItemServerCommand : JSONServerCommand {
		public BuyItemServerCommand(ServerCommandCallback callback, int itemId, int quantity)
			: base(callback, itemId, quantity) { }
		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "item/buy"); } }
	}

}
