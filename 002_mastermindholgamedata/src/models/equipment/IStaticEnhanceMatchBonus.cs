using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.equipment
{
    /// <summary>
    /// A row of the enhance_match_bonus table.
    /// </summary>
    public interface IStaticEnhanceMatchBonus : IStaticModel
    {
    }
}
