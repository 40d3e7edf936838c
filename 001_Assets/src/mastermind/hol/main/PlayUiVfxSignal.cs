/*
 * Declares a signal carrying an int and a list of UIFxConfig entries.
 */
using mastermind.UI;
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class PlayUiVfxSignal : Signal<int, List<UIFxConfig>>
	{
	}
}
