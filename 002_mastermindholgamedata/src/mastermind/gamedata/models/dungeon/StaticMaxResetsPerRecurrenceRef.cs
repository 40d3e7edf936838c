/*
 * Holds one VIP-gated reset allowance for a dungeon; StaticDungeon.GetMaxNumResetsPerRecurrence
 * takes the largest Amount the player qualifies for.
 */
namespace mastermind.gamedata.models.dungeon
{
    using Newtonsoft.Json;
    using ProtoBuf;

    [ProtoContract]
    public class StaticMaxResetsPerRecurrenceRef
    {
        public StaticMaxResetsPerRecurrenceRef()
        {
        }

        [JsonProperty("amount"), ProtoMember(1)]
        public float Amount { get; set; }

        [ProtoMember(2), JsonProperty("min_vip_level")]
        public int MinVipLevel { get; set; }
    }
}
