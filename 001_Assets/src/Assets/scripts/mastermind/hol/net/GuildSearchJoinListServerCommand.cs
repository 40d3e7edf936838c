/*
 * Points a command at "guild/search" under the base endpoint, with the search term as its only
 * argument, and sets Dismissable.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildSearchJoinListServerCommand : JSONServerCommand
	{
		public GuildSearchJoinListServerCommand(ServerCommandCallback callback, string searchTerm) : base(callback, searchTerm) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/search"); } }
	}
}
