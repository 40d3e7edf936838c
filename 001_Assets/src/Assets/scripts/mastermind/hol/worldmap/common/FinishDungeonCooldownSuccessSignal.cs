/*
 * Parameterless signal, bound as a singleton by WorldMapContext.
 */
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
    public class FinishDungeonCooldownSuccessSignal : Signal { }
}
