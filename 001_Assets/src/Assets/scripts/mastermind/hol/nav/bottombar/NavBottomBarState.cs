/*
 * Which screen state the bottom navigation bar is in, if any.
 */
namespace Assets.scripts.mastermind.hol.nav.bottombar
{
	public enum NavBottomBarState
	{
		None,
		Home,
		WorldMap
	}
}
