using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.goal
{
    /// <summary>
    /// An amount of one currency, given as a reward or asked as a cost.
    /// </summary>
    [ProtoContract]
    public class StaticCurrencyRewardsRef
    {
        [ProtoMember(1), JsonProperty("type")]
        public CurrencyType Type { get; set; }

        [ProtoMember(2), JsonProperty("amount")]
        public int Amount { get; set; }

        /// <summary>
        /// The amount read as a purchase price.
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public int Buy
        {
            get { return Amount; }
        }
    }
}
