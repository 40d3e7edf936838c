/*
 * Declares a signal carrying one FlashInfo value to its listeners.
 */
using strange.extensions.signal;
using strange.extensions.signal.impl;
using mastermind.gamedata.models.common;

namespace mastermind.hol.main
{
	public class UpdateFlashInfoSignal : Signal<FlashInfo>
	{
	}
}
