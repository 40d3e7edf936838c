/*
 * A protobuf-net implementation of IStaticPlayerLevel on StaticModel, with six settable fields for
 * a level's maximums and harvester costs.
 */
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.player
{
    /// <summary>
    /// A player level: the resource maximums it gives.
    /// </summary>
    [ProtoContract]
    public class StaticPlayerLevel : StaticModel, IStaticPlayerLevel
    {
        /// <summary>
        /// Each ProtoMember number identifies a field in the binary data, so it must stay fixed
        /// when fields are renamed or reordered.
        /// </summary>
        [ProtoMember(1)]
        public int Level { get; set; }

        [ProtoMember(2)]
        public int MaxEnergy { get; set; }

        [ProtoMember(3)]
        public int MaxStamina { get; set; }

        [ProtoMember(4)]
        public int MaxSpirit { get; set; }

        [ProtoMember(5)]
        public StaticCurrencyRewardsRef HarvesterRefreshCost { get; set; }

        [ProtoMember(6)]
        public StaticCurrencyRewardsRef HarvesterBattleListRefreshCost { get; set; }
    }
}
