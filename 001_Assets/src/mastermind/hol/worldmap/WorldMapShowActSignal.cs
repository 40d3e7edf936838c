using mastermind.hol.gamedata.models.dungeon;
using strange.extensions.signal.impl;

namespace mastermind.hol.worldmap {
	/// <summary>
    /// A signal for showing a single act in worldmap
    /// </summary>
	public class WorldMapShowActSignal : Signal<IStaticAct> {}
}
