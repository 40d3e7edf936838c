/*
 * String names for the game's scenes and scene variants, one field per scene. The values are
 * lowercase, and several match the folder names in popup prefab paths, such as worldmap and
 * worldmap_harvester.
 */
namespace Assets.scripts.mastermind.hol.common
{
    public class Scenes
    {
        public const string BATTLE = "battle";
        public const string EVENTS = "events";
        public const string FIGHT = "fight";
        public const string GUILD = "guild";
        public const string HEROES = "heroes";
        public const string HOME = "home";
        public const string IAP = "iap";
        public const string LOADER = "loader";
        public const string NAV = "nav";
        public const string STORE = "store";
        public const string UPGRADE = "upgrade";
        public const string WORLDMAP = "worldmap";
        public const string WORLDMAP_HARVESTER = "worldmap_harvester";
        /// <summary>
        /// This field and the WORLDMAP_ fields below are static rather than const, so they can be
        /// reassigned at runtime and can't be used as switch case labels.
        /// </summary>
        public static string RAID_BOSS = "raidboss";
        public const string TOWN = "town";
        public static string WORLDMAP_LIMITED = "worldmap_limited";
        public static string WORLDMAP_RAIDBOSS = "worldmap_raidboss";
        public static string WORLDMAP_CASTLE = "worldmap_castle";
        public static string WORLDMAP_PERSONALBOSS = "worldmap_personalboss";
    }
}
