/*
 * WorldMapCameraView moves its rig to this position at once and cancels any running pan tween.
 */
using strange.extensions.signal.impl;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
	public class SetCameraRigPositionSignal : Signal<MMVector3> { }
}
