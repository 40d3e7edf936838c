using strange.extensions.signal.impl;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.dungeon;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
	//first parameter - list of dungeons for the given location
    //second parameter - default dungeon for the given location to use when remapping player 
    //third parameter - world location which we are opening to show markers on
	public class WorldMapLoadDungeonViewSignal : Signal< List< IStaticDungeon >, IStaticDungeon , IStaticWorldLocation > { }
}
