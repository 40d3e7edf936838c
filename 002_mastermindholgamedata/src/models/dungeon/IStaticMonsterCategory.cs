using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// A row of the monster_category table.
    /// </summary>
    public interface IStaticMonsterCategory : IStaticModel
    {
        int GroupId { get; }
        int MonsterId { get; }
    }
}
