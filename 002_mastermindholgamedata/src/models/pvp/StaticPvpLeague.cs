/*
 * Holds one PvP league row for both protobuf and JSON. The two reward columns are stored as lists
 * of StaticEventFieldPair<float> under members 4 and 5 and under their snake_case JSON keys. The
 * interface's StaticEventField getters wrap those lists in a new object on every read and are
 * ignored by both serializers, so only the pair lists are ever stored.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.pvp
{
    /// <summary>
    /// A player-versus-player league: its rank, icon and win rewards (which can change during
    /// events).
    /// </summary>
    [ProtoContract]
    public class StaticPvpLeague : StaticModel, IStaticPvpLeague
    {
        [ProtoMember(1)]
        public int Rank { get; set; }

        [ProtoMember(2)]
        public string Icon { get; set; }

        [ProtoMember(3)]
        public string DisplayMultiplier { get; set; }

        /// <summary>
        /// Protobuf member numbers 1 to 5 identify the fields in serialized data, not their names,
        /// so changing or reusing a number would misread rows already written.
        /// </summary>
        [ProtoMember(4), JsonProperty("soft_currency_reward")]
        public List<StaticEventFieldPair<float>> SoftCurrencyRewardPairs { get; set; }

        [ProtoMember(5), JsonProperty("loot_category_group_id")]
        public List<StaticEventFieldPair<float>> LootCategoryGroupIdPairs { get; set; }

        [JsonIgnore, ProtoIgnore]
        public StaticEventField<float> SoftCurrencyReward { get { return new StaticEventField<float>(SoftCurrencyRewardPairs); } }

        [JsonIgnore, ProtoIgnore]
        public StaticEventField<float> LootCategoryGroupId { get { return new StaticEventField<float>(LootCategoryGroupIdPairs); } }
    }
}
