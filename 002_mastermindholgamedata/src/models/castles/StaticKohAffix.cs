using System.Collections.Generic;
using ProtoBuf;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.castles
{
    /// <summary>
    /// Extra strength for castle defenders whose side owns at least MinNumOwnedCastles castles.
    /// </summary>
    [ProtoContract]
    public class StaticKohAffix : StaticModel, IStaticKohAffix
    {
        [ProtoMember(1)]
        public int MinNumOwnedCastles { get; set; }

        [ProtoMember(2)]
        public float DefenderPowerScalar { get; set; }

        [ProtoMember(3)]
        public List<StaticAffixGroup> DefenderAffixes { get; set; }
    }
}
