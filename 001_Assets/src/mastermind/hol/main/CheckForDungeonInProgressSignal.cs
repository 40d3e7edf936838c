/*
 * Declares a StrangeIoC signal dispatched to its listeners with no payload.
 */
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class CheckForDungeonInProgressSignal : Signal
	{

	}
}
