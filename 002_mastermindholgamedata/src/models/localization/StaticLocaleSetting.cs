using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.localization
{
    /// <summary>
    /// Whether a locale of the translations is offered to players.
    /// </summary>
    [ProtoContract]
    public class StaticLocaleSetting : StaticModel
    {
        [ProtoMember(1), JsonProperty("locale")]
        public string Locale { get; set; }

        [ProtoMember(2), JsonProperty("enabled")]
        public bool Enabled { get; set; }
    }
}
