/*
 * Carries two MMVector2 corners to WorldMapCameraView.SetCameraPanBounds, which accepts them in
 * either order.
 */
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.player;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
	public class SetCameraPanBoundsSignal : Signal<MMVector2, MMVector2> { }
}
