/*
 * Points a command at "harvester/claim-rewards" under the base endpoint, passing the harvester's
 * unique id as its only argument.
 */
using mastermind.hol.gamedata.net;

namespace mastermind.hol.net
{
	public class HarvesterRewardsClaimServerCommand : JSONServerCommand
	{
		public HarvesterRewardsClaimServerCommand(ServerCommandCallback callback, int harvesterUniqueId) : base(callback, harvesterUniqueId) { }

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "harvester/claim-rewards"); } }
	}
}
