/*
 * Points a command at "player/start-harvester-pvp-battle", passing a battle list item id and then
 * a revenge battle list item id. It sets SuppressDataReloadPopup and Dismissable.
 */
using mastermind.hol.gamedata.net;

namespace mastermind.hol.net {
	public class HarvesterStartPvpBattle : JSONServerCommand {
		public HarvesterStartPvpBattle(ServerCommandCallback callback, int harvesterBattleListItemUniqueId, int revengeBattleListItemUniqueId) : base(callback, harvesterBattleListItemUniqueId, revengeBattleListItemUniqueId) {
			this.SuppressDataReloadPopup = true;
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/start-harvester-pvp-battle"); } }
	}
}
