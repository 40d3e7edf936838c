/*
 * Declares a signal with no payload and no members of its own.
 */
using mastermind.hol.gamedata.models.raidboss;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class GetRaidBossInfoSignal : Signal
	{
		
	}
}
