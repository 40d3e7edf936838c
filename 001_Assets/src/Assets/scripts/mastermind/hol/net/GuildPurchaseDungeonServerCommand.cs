/*
 * Points a command at "guild/purchase-dungeon" under the base endpoint, passing only a group id,
 * and does not set Dismissable.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net {
	public class GuildPurchaseDungeonServerCommand : JSONServerCommand {

		public GuildPurchaseDungeonServerCommand(ServerCommandCallback callback, int groupId): base(callback, groupId) {}
		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/purchase-dungeon"); } }
	}

}
