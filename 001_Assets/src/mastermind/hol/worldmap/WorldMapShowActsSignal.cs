using System.Collections.Generic;
using mastermind.hol.gamedata.models.dungeon;
using strange.extensions.signal.impl;

namespace mastermind.hol.worldmap {
	/// <summary>
	/// A signal for showing multiple acts, effectively replacing all active acts with new ones
	/// </summary>
	public class WorldMapShowActsSignal : Signal<List<IStaticAct>> {}
}
