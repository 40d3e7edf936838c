using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.gamedata.models.castles
{
    /// <summary>
    /// A castle on the castle map: its act and its map spots.
    /// </summary>
    [ProtoContract]
    public class StaticKohCastle : StaticModel, IStaticKohCastle
    {
        [ProtoMember(1), JsonProperty("act_id")]
        public int ActId { get; set; }

        [ProtoMember(2), JsonProperty("world_locations")]
        public List<int> WorldLocationIds { get; set; }

        [JsonIgnore, ProtoIgnore]
        public IStaticAct Act { get { return StaticDataModel.Instance.Get<IStaticAct>(ActId); } }

        [JsonIgnore, ProtoIgnore]
        public List<IStaticWorldLocation> WorldLocations { get { return StaticDataModel.Instance.GetWhereIdIn(WorldLocationIds, _worldLocationsCache); } }
        private readonly ModelValueListCache<IStaticWorldLocation> _worldLocationsCache = new ModelValueListCache<IStaticWorldLocation>();

        [ProtoMember(3)]
        public int ClusterId { get; set; }

        [ProtoMember(4)]
        public float ClusterBonus { get; set; }

        [ProtoMember(5)]
        public List<StaticCurrencyRewardsRef> CurrencyRewardsPerMinute { get; set; }

        /// <summary>
        /// The reward bonus for holding clusterCount castles of this castle's cluster: ClusterBonus
        /// for each castle beyond the first.
        /// </summary>
        public float GetClusterBonus(int clusterCount)
        {
            return ClusterBonus * Math.Max(0, clusterCount - 1);
        }

        [ProtoMember(6)]
        public string WorldIcon { get; set; }
    }
}
