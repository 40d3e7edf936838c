/*
 * Points a command at "guild/request-join" under the base endpoint, passing the target guild's id,
 * and sets Dismissable on it.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildRequestJoinServerCommand : JSONServerCommand
	{
		public GuildRequestJoinServerCommand(ServerCommandCallback callback, string guildId) : base(callback, guildId) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/request-join"); } }
	}
}
