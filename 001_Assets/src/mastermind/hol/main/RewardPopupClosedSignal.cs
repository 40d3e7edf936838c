/*
 * Declares a signal carrying a RewardPopupCloseAction to its listeners.
 */
using strange.extensions.signal.impl;
using Assets.scripts.mastermind.hol.popups.reward;

namespace mastermind.hol.main
{
	public class RewardPopupClosedSignal : Signal<RewardPopupCloseAction>
	{

	}
}
