/*
 * Strange signal with a single MMVector3 payload, bound as a singleton by WorldMapContext.
 */
using strange.extensions.signal.impl;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
	public class CameraPanToSignal : Signal< MMVector3 > { }
}
