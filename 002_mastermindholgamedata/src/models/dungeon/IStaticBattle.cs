using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// A row of the battle table.
    /// </summary>
    public interface IStaticBattle : IStaticModel
    {
        int GroupId { get; }
        int MonsterCategoryGroupId { get; }
        IStaticBattleCategory BattleCategory { get; }
    }
}
