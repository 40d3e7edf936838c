using System.Collections.Generic;
using ProtoBuf;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.raidboss
{
    /// <summary>
    /// A difficulty of a raid or personal boss: its power, time limit, damage cap and the affixes
    /// it adds.
    /// </summary>
    [ProtoContract]
    public class StaticRaidBossDifficulty : StaticModel, IStaticRaidBossDifficulty
    {
        [ProtoMember(1)]
        public int GroupId { get; set; }

        [ProtoMember(2)]
        public int DifficultyPower { get; set; }

        [ProtoMember(3)]
        public int DamageCap { get; set; }

        [ProtoMember(4)]
        public int DurationSeconds { get; set; }

        [ProtoMember(5)]
        public string DisplayDamageMultiplier { get; set; }

        [ProtoMember(6)]
        public List<StaticAffixGroup> HeroAffixes { get; set; }

        [ProtoMember(7)]
        public List<StaticAffixGroup> TrackedMonsterAffixes { get; set; }

        [ProtoMember(8)]
        public List<StaticAffixGroup> UntrackedMonsterAffixes { get; set; }
    }
}
