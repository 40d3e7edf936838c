/*
 * Strange signal carrying a list of IStaticDungeon entries, bound as a singleton.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.dungeon;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
	public class WorldMapShowDungeonViewSignal : Signal< List< IStaticDungeon > > { }
}
