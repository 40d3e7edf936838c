using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.localization
{
    /// <summary>
    /// A string of the game in its default language, found by Key.
    /// </summary>
    [ProtoContract]
    public class StaticLocalization : StaticModel
    {
        [ProtoMember(1), JsonProperty("key")]
        public string Key { get; set; }

        [ProtoMember(2), JsonProperty("value")]
        public string Value { get; set; }
    }
}
