/*
 * Points a command at "player/get-koh-rewards" under the base endpoint, passing null as its only
 * argument besides the callback.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.models.common;

namespace Assets.scripts.mastermind.hol.net
{
	public class GetKohRewardsServerCommand : JSONServerCommand
	{
		public GetKohRewardsServerCommand(ServerCommandCallback callback) : base(callback, null) { }

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/get-koh-rewards"); } }
	}
}
