/*
 * Declares a signal that carries a single float value to its listeners.
 */
using strange.extensions.signal.impl;
using mastermind.UI;
using mastermind.core.util;

namespace mastermind.hol.main
{
	public class LoadingProgressPercentSignal : Signal<float>
	{
	}
}
