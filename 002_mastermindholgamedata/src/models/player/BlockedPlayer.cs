using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.player
{
	/// <summary>
	/// A player whose chat messages the player has chosen not to see.
	/// </summary>
	public class BlockedPlayer : RemoteModel
	{
		public string BlockedPlayerId { get; set; }

		public string BlockedPlayerName { get; set; }
	}
}
