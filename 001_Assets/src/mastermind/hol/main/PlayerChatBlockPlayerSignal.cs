/*
 * Declares a signal whose single payload is a BlockedPlayer instance.
 */
using mastermind.hol.gamedata.models.player;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class PlayerChatBlockPlayerSignal : Signal<BlockedPlayer>
	{
	}
}
