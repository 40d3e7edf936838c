/*
 * Points a command at "guild/delete-wall-message" under the base endpoint, passing the post's
 * unique id, and sets Dismissable on the command.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildDeleteWallMessageServerCommand : JSONServerCommand
	{
		public GuildDeleteWallMessageServerCommand(ServerCommandCallback callback, int postUniqueId)
			: base(callback, postUniqueId) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/delete-wall-message"); } }
	}
}
