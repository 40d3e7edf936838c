/*
 * Describes one loot-multiplier option for a dungeon: the multiplier, its currency type and
 * amount, and a minimum VIP level. JSON names and protobuf numbers are fixed per field.
 */
namespace mastermind.hol.gamedata.models.dungeon
{
    using mastermind.hol.gamedata.models.goal;
    using Newtonsoft.Json;
    using ProtoBuf;
    using System;

    [ProtoContract]
    public class StaticLootMultiplierCostRef
    {
        public StaticLootMultiplierCostRef()
        {
        }

        [JsonProperty("multiplier"), ProtoMember(1)]
        public float Multiplier { get; set; }

        [ProtoMember(2), JsonProperty("type")]
        public CurrencyType Type { get; set; }

        [ProtoMember(3), JsonProperty("amount")]
        public float Amount { get; set; }

        [ProtoMember(4), JsonProperty("min_vip_level")]
        public int MinVipLevel { get; set; }
    }
}
