using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.equipment
{
    /// <summary>
    /// What it costs to evolve a piece of equipment.
    /// </summary>
    [ProtoContract]
    public class StaticEquipmentCostRef
    {
        [ProtoMember(1), JsonProperty("evolve")]
        public int Evolve { get; set; }
    }
}
