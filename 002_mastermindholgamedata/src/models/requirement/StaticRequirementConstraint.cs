using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.requirement
{
    /// <summary>
    /// Narrows what counts toward a goal: the values (source type numbers, dungeon ids …) of one
    /// kind of constraint.
    /// </summary>
    [ProtoContract]
    public class StaticRequirementConstraint
    {
        [ProtoMember(1), JsonProperty("type")]
        public RequirementContstraintType Type { get; set; }

        [ProtoMember(2), JsonProperty("values")]
        public List<string> Values { get; set; }
    }
}
