/*
 * Declares the limited map's refresh signal, which has no payload, and its deep-link signal, which
 * carries a static dungeon.
 */
using mastermind.hol.gamedata.models.dungeon;

using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.worldmap_limited
{
    public class WorldMapLimitedRefreshNodesSignal : Signal
    {
    }

    public class WorldMapLimitedDeepLinkSignal : Signal<IStaticDungeon>
    {
    }
}
