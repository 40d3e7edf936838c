/*
 * Choices RewardPopupView dispatches on close; a defeat picks Quit and UpgradeFromQuit.
 */
namespace Assets.scripts.mastermind.hol.popups.reward
{
	public enum RewardPopupCloseAction
	{
		Close,
		Continue,
		Quit,
		UpgradeFromClose,
		UpgradeFromQuit
	}
}
