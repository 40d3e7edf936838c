/*
 * Points a command at "player/add-to-chat-block-list" under the base endpoint, sending the blocked
 * player's id. Its constructor takes that id before the callback.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net {
	public class AddToChatBlockListServerCommand : JSONServerCommand {
		public AddToChatBlockListServerCommand (string blockedPlayerId, ServerCommandCallback callback) : base (callback, blockedPlayerId)
		{
			
		}
		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/add-to-chat-block-list"); } }
	}
}
