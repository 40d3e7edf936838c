using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.equipment
{
    /// <summary>
    /// A body slot for equipment, with its kind.
    /// </summary>
    [ProtoContract]
    public class StaticEquipmentSlot : StaticModel, IStaticEquipmentSlot
    {
        [ProtoMember(1)]
        public SlotType Type { get; set; }
    }
}
