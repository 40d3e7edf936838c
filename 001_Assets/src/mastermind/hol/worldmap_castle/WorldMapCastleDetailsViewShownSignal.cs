/*
 * Signal with an int payload, raised when castle details show.
 */
using strange.extensions.signal.impl;

namespace mastermind.hol.worldmap_castle
{
    public class WorldMapCastleDetailsViewShownSignal : Signal<int>
    {
    }
}
