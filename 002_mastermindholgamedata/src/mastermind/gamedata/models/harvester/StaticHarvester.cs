/*
 * Holds a harvester row as read from JSON or protobuf, and adds one computed member, Rarity, built
 * from the stored RarityId.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.gamedata.models.harvester
{
    /// <summary>
    /// A harvester (mine) kind: how long it harvests, its rarity and what it yields.
    /// </summary>
    [ProtoContract]
    public class StaticHarvester : StaticModel, IStaticHarvester
    {
        [ProtoMember(1)]
        public float HarvestDurationHours { get; set; }

        /// <summary>
        /// Read from the JSON key "rarity" as an id; Rarity turns it into a row.
        /// </summary>
        [ProtoMember(2), JsonProperty("rarity")]
        public int RarityId { get; set; }

        [ProtoMember(3)]
        public List<StaticCurrencyRewardsRef> CurrencyRewards { get; set; }

        [ProtoMember(4)]
        public int LootCategoryGroupId { get; set; }

        /// <summary>
        /// Looked up in StaticDataModel.Instance on every read and kept out of both serializers, so
        /// only the id is stored.
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public IStaticRarity Rarity { get { return StaticDataModel.Instance.Get<IStaticRarity>(RarityId); } }

        [ProtoMember(5)]
        public float MinStealablePercent { get; set; }

        [ProtoMember(6), JsonProperty("claim_sfx")]
        public List<int> ClaimSfx { get; set; }

        [ProtoMember(7), JsonProperty("claim_vfx")]
        public List<int> ClaimVfx { get; set; }
    }
}
