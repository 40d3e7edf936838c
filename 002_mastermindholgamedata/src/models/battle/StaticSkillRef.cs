/*
 * Pairs a skill id with a level for protobuf and JSON data, resolving the id to a skill definition
 * only when read.
 */
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.battle
{
    [ProtoContract]
    public class StaticSkillRef
    {
        [ProtoMember(1), JsonProperty("static_skill_id")]
        public int StaticSkillId { get; set; }

        [JsonIgnore, ProtoIgnore]
        public IStaticSkill StaticSkill
        {
            // Looks the id up in the shared static data model on every access, without keeping the
            // result.
            get { return StaticDataModel.Instance.Get<IStaticSkill>(StaticSkillId); }
        }

        [JsonProperty("level"), ProtoMember(4)]
        public int Level { get; set; }
    }
}
