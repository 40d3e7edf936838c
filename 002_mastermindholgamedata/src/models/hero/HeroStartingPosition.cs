using Newtonsoft.Json;
using ProtoBuf;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.hero
{
    /// <summary>
    /// Where a hero stands when a battle of a dungeon starts.
    /// </summary>
    [ProtoContract]
    public class HeroStartingPosition
    {
        [ProtoMember(1), JsonProperty("hero_id")]
        public int HeroId { get; set; }

        [JsonIgnore, ProtoIgnore]
        public IStaticHero Hero
        {
            get { return StaticDataModel.Instance.Get<IStaticHero>(HeroId); }
        }

        [ProtoMember(2), JsonProperty("position")]
        public MMVector3 Position { get; set; }
    }
}
