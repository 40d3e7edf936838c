using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.hero
{
    /// <summary>
    /// A row of the hero table.
    /// </summary>
    public interface IStaticHero : IStaticModel
    {
        string Character { get; }
        string EquipAnim { get; }
    }
}
