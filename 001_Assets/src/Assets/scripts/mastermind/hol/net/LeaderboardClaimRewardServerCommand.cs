/*
 * Points a command at "leaderboard/claim-reward" under the base endpoint, passing the leaderboard
 * name, and sets Dismissable on the command.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class LeaderboardClaimRewardServerCommand : JSONServerCommand
	{
		public LeaderboardClaimRewardServerCommand(ServerCommandCallback callback, string lbName) : base(callback, lbName) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "leaderboard/claim-reward"); } }
	}
}
