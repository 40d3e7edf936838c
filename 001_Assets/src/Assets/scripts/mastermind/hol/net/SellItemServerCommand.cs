/*
 * Points a command at "item/sell", passing the static item id and then the quantity to the base
 * constructor.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net {
	public class SellItemServerCommand : JSONServerCommand {
		public SellItemServerCommand(ServerCommandCallback callback, int staticItemId, int quantity)
			: base(callback, staticItemId, quantity) { }
		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "item/sell"); } }
	}

}
