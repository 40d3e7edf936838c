/*
 * Declares navigation signals carrying a top-bar state, a bottom-bar state or a bool, plus one
 * with no payload.
 */
using strange.extensions.signal.impl;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.nav.bottombar;

namespace mastermind.hol.main
{
	public class NavTopBarStateSignal : Signal<NavTopBarState>
	{
		
	}

	public class NavBottomBarStateSignal : Signal<NavBottomBarState>
	{

	}

	public class WorldMapToggleNodesSignal : Signal<bool>
	{
	}

	public class NavigateBackSignal : Signal
	{
	}
}
