using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.loot
{
    /// <summary>
    /// A rarity grade; its id is the RarityType number, MMStyle the label style of its name.
    /// </summary>
    [ProtoContract]
    public class StaticRarity : StaticModel, IStaticRarity
    {
        [ProtoMember(1), JsonProperty("mm_style")]
        public string MMStyle { get; set; }
    }
}
