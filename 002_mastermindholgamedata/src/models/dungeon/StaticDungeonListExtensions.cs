using System.Collections.Generic;
using mastermind.hol.gamedata.models.player;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// Lets a list of dungeons be grouped in place, as in
    /// "GetAllActive(...).GroupDungeonsByGroupId(player)".
    /// </summary>
    public static class StaticDungeonListExtensions
    {
        public static Dictionary<int, List<IStaticDungeon>> GroupDungeonsByGroupId(this List<IStaticDungeon> dungeons, Player player)
        {
            return StaticDungeon.GroupDungeonsByGroupId(dungeons, player);
        }
    }
}
