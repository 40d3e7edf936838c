using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.equipment
{
    /// <summary>
    /// A row of the equipment_level table.
    /// </summary>
    public interface IStaticEquipmentLevel : IStaticModel
    {
        int XpCurve { get; }
        int Level { get; }
        int Xp { get; }
    }
}
