/*
 * Declares a signal whose single payload is a BaseContextAction instance.
 */
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class CheckPlayerNameAndExecuteSignal : Signal<BaseContextAction>
	{

	}
}
