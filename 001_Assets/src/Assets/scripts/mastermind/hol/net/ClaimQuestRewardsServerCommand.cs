/*
 * Points a command at "player/claim-goal-reward" under the base endpoint, with the quest id as its
 * only argument.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	public class ClaimQuestRewardsServerCommand : JSONServerCommand
	{
		public ClaimQuestRewardsServerCommand(ServerCommandCallback callback, int questId) : base(callback, questId) 
		{
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/claim-goal-reward"); } }
	}
}
