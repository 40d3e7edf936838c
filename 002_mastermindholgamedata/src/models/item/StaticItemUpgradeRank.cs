using System.Collections.Generic;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.item
{
    /// <summary>
    /// One rank of a guild item upgrade group: the affix level it gives, what it costs to reach and
    /// the prices at it.
    /// </summary>
    [ProtoContract]
    public class StaticItemUpgradeRank : StaticModel, IStaticItemUpgradeRank
    {
        [ProtoMember(1)]
        public int GroupId { get; set; }

        [ProtoMember(2)]
        public int Rank { get; set; }

        [ProtoMember(3)]
        public int Level { get; set; }

        [ProtoMember(4)]
        public StaticCurrencyRewardsRef UpgradeCost { get; set; }

        [ProtoMember(5)]
        public List<StaticCurrencyRewardsRef> Costs { get; set; }
    }
}
