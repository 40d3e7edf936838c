/*
 * Points a command at the bare "leaderboard" path with only the callback. BlockInput comes from
 * the required flag, and Dismissable is set.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class LeaderboardGetAllServerCommand : JSONServerCommand
	{
		public LeaderboardGetAllServerCommand(ServerCommandCallback callback, bool blockInput) : base(callback) 
		{
			this.BlockInput = blockInput;
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "leaderboard"); } }
	}
}
