/*
 * Declares a signal whose listeners receive one string as their only payload.
 */
using mastermind.hol.gamedata.models.player;
using strange.extensions.signal;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class MessagePlayerByNameSignal : Signal<string>
	{
	}
}
