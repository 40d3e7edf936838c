/*
 * Points a command at "player/remove-from-chat-block-list" with the blocked player's id. As in the
 * add command, the constructor takes the id before the callback.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net {
	public class RemoveFromChatBlockListServerCommand : JSONServerCommand {
		public RemoveFromChatBlockListServerCommand (string blockedPlayerId, ServerCommandCallback callback) : base (callback, blockedPlayerId)
		{
			
		}
		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "player/remove-from-chat-block-list"); } }
	}
}
