/*
 * Points a command at "leaderboard/get-page", passing the leaderboard name and then the page
 * number, and sets Dismissable on the command.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net {
	class LeaderboardGetPageServerCommand : JSONServerCommand {

		public LeaderboardGetPageServerCommand(ServerCommandCallback callback, string lbName, int page) : base(callback, lbName, page) 
		{
			this.Dismissable = true;
		}
		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "leaderboard/get-page"); } }
	}

}
