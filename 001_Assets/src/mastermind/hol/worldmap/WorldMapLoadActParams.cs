/*
 * Carries the act to load on the world map, together with the dungeon or Koh castle that goes with
 * it.
 */
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.hol.worldmap {
	
    public class WorldMapLoadActParams
    {
        public IStaticAct StaticAct { get; set; }
        public IStaticDungeon StaticDungeon { get; set; }
        public IStaticKohCastle StaticKohCastle { get; set; }
    }
}
