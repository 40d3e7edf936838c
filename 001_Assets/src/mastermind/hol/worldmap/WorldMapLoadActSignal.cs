/*
 * A signal that carries a single act-loading request to the world map.
 */
using strange.extensions.signal.impl;

namespace mastermind.hol.worldmap {
    public class WorldMapLoadActSignal : Signal<WorldMapLoadActParams>
    {
    }
}
