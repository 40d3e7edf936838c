/*
 * Read-only view of an act row: its dungeon type, map label position and pan corners, rarity id,
 * and dungeons grouped as a list of lists, plus IsActive and IsUnlocked flags.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// A row of the act table.
    /// </summary>
    public interface IStaticAct : IStaticModel
    {
        DungeonType DungeonType { get; }
        bool IsActive { get; }
        MMVector3 LabelPosition { get; }
        MMVector3 PanBottomLeft { get; }
        MMVector3 PanTopRight { get; }
        int RarityId { get; }
        List<List<IStaticDungeon>> DungeonGroups { get; }
        bool IsUnlocked { get; }
    }
}
