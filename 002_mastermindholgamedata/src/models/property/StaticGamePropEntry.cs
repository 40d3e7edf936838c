using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.property
{
    /// <summary>
    /// One tuning value of the game_prop table: Name is the value's key (snake case of the
    /// StaticGameProp property), Value its text.
    /// </summary>
    [ProtoContract]
    public class StaticGamePropEntry : StaticModel
    {
        [ProtoMember(1), JsonProperty("value")]
        public string Value { get; set; }
    }
}
