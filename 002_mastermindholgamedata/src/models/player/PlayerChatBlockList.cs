using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.player
{
	/// <summary>
	/// The players the player has blocked in chat, as one server result object.
	/// </summary>
	public class PlayerChatBlockList : RemoteModel
	{
		public List<BlockedPlayer> BlockedPlayers { get; set; }
	}
}
