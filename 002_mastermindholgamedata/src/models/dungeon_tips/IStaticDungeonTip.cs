using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon_tips
{
    /// <summary>
    /// A row of the dungeon_tip table.
    /// </summary>
    public interface IStaticDungeonTip : IStaticModel
    {
        int GroupId { get; }
        string Description { get; }
    }
}
