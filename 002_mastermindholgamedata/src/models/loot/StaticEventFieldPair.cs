using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.loot
{
    /// <summary>
    /// One value of an event-dependent field. A pair with no tag is the default value; a tagged
    /// pair applies while the event of that tag is active.
    /// </summary>
    [ProtoContract]
    public class StaticEventFieldPair<T>
    {
        [ProtoMember(1), JsonProperty("tag")]
        public string Tag { get; set; }

        [ProtoMember(2), JsonProperty("value")]
        public T Value { get; set; }
    }
}
