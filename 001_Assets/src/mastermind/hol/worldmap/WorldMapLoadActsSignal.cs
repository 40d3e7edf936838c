using mastermind.hol.gamedata.models.dungeon;
using Assets.scripts.mastermind.hol.worldmap.commands;
using strange.extensions.signal.impl;

namespace mastermind.hol.worldmap {
	
	
	/// <summary>
	/// loads multiple acts, for dungeontype
	/// </summary>
    public class WorldMapLoadActsSignal : Signal<DungeonType, WorldMapCameraParams> { }
	
}
