/*
 * WorldMapContext binds this signal to FinishDungeonCooldownCommand, so each dispatch runs that
 * command.
 */
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
    public class FinishDungeonCooldownRequestSignal : Signal<int> { } //int dungeonId
}
