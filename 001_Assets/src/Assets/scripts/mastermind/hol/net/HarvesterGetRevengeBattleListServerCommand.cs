/*
 * Points a command at "player/get-harvester-revenge-battle-list", passing the unique id of a
 * harvester steal report as its only argument.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class HarvesterGetRevengeBattleListServerCommand : JSONServerCommand
	{
		public HarvesterGetRevengeBattleListServerCommand(ServerCommandCallback callback, int harvesterStealReportUniqueId) : base(callback, harvesterStealReportUniqueId) { }

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/get-harvester-revenge-battle-list"); } }
	}
}
