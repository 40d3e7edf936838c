using System.Collections.Generic;
using ProtoBuf;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;

namespace mastermind.gamedata.models.vip_level
{
    /// <summary>
    /// A VIP level: its number, icon and perks text.
    /// </summary>
    [ProtoContract]
    public class StaticVipLevel : StaticModel, IStaticVipLevel
    {
        [ProtoMember(1)]
        public int Level { get; set; }

        [ProtoMember(2)]
        public string Icon { get; set; }

        [ProtoMember(3)]
        public string Description { get; set; }

        /// <summary>
        /// Affixes the heroes of a player at this VIP level fight with.
        /// </summary>
        [ProtoMember(4)]
        public List<StaticAffixGroup> HeroAffixes { get; set; }
    }
}
