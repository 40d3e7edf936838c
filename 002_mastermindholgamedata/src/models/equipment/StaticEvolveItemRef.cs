/*
 * One entry of an equipment's evolve requirements: an item id with a quantity. StaticItem resolves
 * the id through StaticDataModel on each read and is excluded from serialized data.
 */
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.item;

namespace mastermind.hol.gamedata.models.equipment
{
    /// <summary>
    /// A quantity of an item needed to evolve equipment.
    /// </summary>
    [ProtoContract]
    public class StaticEvolveItemRef
    {
        [ProtoMember(1), JsonProperty("item_id")]
        public int ItemId { get; set; }

        [ProtoMember(2), JsonProperty("quantity")]
        public int Quantity { get; set; }

        [JsonIgnore, ProtoIgnore]
        public IStaticItem StaticItem
        {
            get { return StaticDataModel.Instance.Get<IStaticItem>(ItemId); }
        }
    }
}
