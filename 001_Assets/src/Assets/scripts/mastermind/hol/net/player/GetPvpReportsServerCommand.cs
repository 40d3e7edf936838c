/*
 * Points a command at "player/get-pvp-reports" under the base endpoint, with no arguments passed
 * beyond the callback itself.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.models.common;

namespace Assets.scripts.mastermind.hol.net.player
{
	class GetPvpReportsServerCommand : JSONServerCommand
	{
		public GetPvpReportsServerCommand(ServerCommandCallback callback) : base(callback) { }

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/get-pvp-reports"); } }
	}
}
