/*
 * Points a command at "guild/post-wall-message" under the base endpoint, passing the message text,
 * and sets Dismissable on the command.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildPostWallMessageServerCommand : JSONServerCommand
	{
		public GuildPostWallMessageServerCommand(ServerCommandCallback callback, string message)
			: base(callback, message) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/post-wall-message"); } }
	}
}
