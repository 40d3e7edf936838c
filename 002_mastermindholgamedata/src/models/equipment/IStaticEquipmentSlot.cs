using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.equipment
{
    /// <summary>
    /// A row of the equipment_slot table.
    /// </summary>
    public interface IStaticEquipmentSlot : IStaticModel
    {
        SlotType Type { get; }
    }
}
