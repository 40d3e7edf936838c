using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// Affixes granted together at one level, e.g. by an item, a dungeon or a boss difficulty.
    /// NumAffixesUnlockedReq is how many affixes of a piece of equipment must be unlocked before
    /// this group counts.
    /// </summary>
    [ProtoContract]
    public class StaticAffixGroup
    {
        public StaticAffixGroup()
        {
            StaticAffixIds = new List<int>();
        }

        [ProtoMember(1), JsonProperty("static_affix_ids")]
        public List<int> StaticAffixIds { get; set; }

        [ProtoMember(2), JsonProperty("level")]
        public int Level { get; set; }

        [ProtoMember(3), JsonProperty("num_affixes_unlocked_req")]
        public int NumAffixesUnlockedReq { get; set; }

        /// <summary>
        /// The group's affixes at its level.
        /// </summary>
        public List<LeveledAffix> GetLeveledAffixes()
        {
            var affixes = new List<LeveledAffix>();
            foreach (int staticAffixId in StaticAffixIds)
            {
                affixes.Add(new LeveledAffix(staticAffixId, Level, this));
            }
            return affixes;
        }
    }
}
