/*
 * Wraps an effect id as stored in effect lists. The StaticEffect getter repeats the
 * StaticDataModel lookup on each read instead of keeping the result.
 */
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// Points to an effect by id.
    /// </summary>
    [ProtoContract]
    public class StaticEffectRef
    {
        [ProtoMember(1), JsonProperty("static_effect_id")]
        public int StaticEffectId { get; set; }

        [JsonIgnore, ProtoIgnore]
        public IStaticEffect StaticEffect
        {
            get { return StaticDataModel.Instance.Get<IStaticEffect>(StaticEffectId); }
        }
    }
}
