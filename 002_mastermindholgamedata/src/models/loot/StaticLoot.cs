using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;

namespace mastermind.hol.gamedata.models.loot
{
    /// <summary>
    /// What one loot entry grants: an item, equipment or currency, and how much.
    /// </summary>
    [ProtoContract]
    public class StaticLoot : StaticModel, IStaticLoot
    {
        [ProtoMember(1)]
        public LootType Type { get; set; }

        [ProtoMember(2)]
        public int RewardId { get; set; }

        [ProtoMember(3)]
        public int Quantity { get; set; }

        [ProtoMember(4)]
        public string FeaturedLootDescription { get; set; }

        /// <summary>
        /// The rarity of the equipment or item this loot grants; null for other loot.
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public IStaticRarity Rarity
        {
            get
            {
                if (Type == LootType.Equipment)
                {
                    IStaticEquipment equipment = StaticDataModel.Instance.Get<IStaticEquipment>(RewardId);
                    return equipment != null ? equipment.Rarity : null;
                }
                if (Type == LootType.Item)
                {
                    IStaticItem item = StaticDataModel.Instance.Get<IStaticItem>(RewardId);
                    return item != null ? item.Rarity : null;
                }
                return null;
            }
        }
    }
}
