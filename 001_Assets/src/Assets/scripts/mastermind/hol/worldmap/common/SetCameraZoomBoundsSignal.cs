/*
 * Sets WorldMapCameraView's minimum and maximum orthographic size, in that order.
 */
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
	public class SetCameraZoomBoundsSignal : Signal< float, float > { }
}
