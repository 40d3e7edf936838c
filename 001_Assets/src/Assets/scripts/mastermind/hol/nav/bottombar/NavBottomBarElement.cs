/*
 * Bit flags, so several bottom bar buttons combine, e.g. HomeButton | StoreButton = 9.
 */
namespace Assets.scripts.mastermind.hol.nav.bottombar
{
	[System.Flags]
	public enum NavBottomBarElement
	{
		None = 0,
		HomeButton = 1,
		QuestsButton = 2,
		EventsButton = 4,
		StoreButton = 8,
		ChatButton = 16
	}
}
