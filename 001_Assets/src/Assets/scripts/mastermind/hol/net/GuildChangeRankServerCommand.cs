/*
 * Points a command at "guild/change-rank", giving the base constructor the member id followed by
 * the new rank, and sets Dismissable.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildChangeRankServerCommand : JSONServerCommand
	{
		public GuildChangeRankServerCommand(ServerCommandCallback callback, string memberId, int rank) : base(callback, memberId, rank) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/change-rank"); } }
	}
}
