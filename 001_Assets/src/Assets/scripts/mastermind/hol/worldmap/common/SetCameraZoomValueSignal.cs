/*
 * Snaps the world map zoom to a fraction of its zoom range, with no animation.
 */
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
	public class SetCameraZoomValueSignal : Signal< float > { }
}
