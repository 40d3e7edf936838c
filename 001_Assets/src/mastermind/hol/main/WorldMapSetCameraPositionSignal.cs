/*
 * StrangeIoC signal whose dispatch passes one Unity Vector3 to its listeners.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class WorldMapSetCameraPositionSignal : Signal<Vector3>
	{
	}
}
