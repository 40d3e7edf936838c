/*
 * Points a command at "player/claim-koh-reward" under the base endpoint, passing the event's name
 * as its only argument.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net.player
{
	class ClaimKohRewardServerCommand : JSONServerCommand
	{
		public ClaimKohRewardServerCommand(ServerCommandCallback callback, string kohEventName) : base(callback, kohEventName) { }

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/claim-koh-reward"); } }
	}
}
