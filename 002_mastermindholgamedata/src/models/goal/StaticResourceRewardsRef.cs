using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.goal
{
    /// <summary>
    /// An amount of one refilling resource given as a reward.
    /// </summary>
    [ProtoContract]
    public class StaticResourceRewardsRef
    {
        [ProtoMember(1), JsonProperty("type")]
        public ResourceType Type { get; set; }

        [ProtoMember(2), JsonProperty("amount")]
        public int Amount { get; set; }

        /// <summary>
        /// The atlas and sprite of this reward's resource icon.
        /// </summary>
        public KeyValuePair<string, string> ResourceIconName()
        {
            return ResourceIconName(Type);
        }

        /// <summary>
        /// The atlas (key) and sprite (value) of a resource's icon.
        /// </summary>
        public static KeyValuePair<string, string> ResourceIconName(ResourceType type)
        {
            switch (type)
            {
                case ResourceType.Stamina:
                    return new KeyValuePair<string, string>("Common", "icon_stamina");
                case ResourceType.Spirit:
                    return new KeyValuePair<string, string>("Common", "icon_spirit");
                case ResourceType.RaidBossEnergy:
                    return new KeyValuePair<string, string>("Common", "icon_raidboss_energy");
                case ResourceType.KohEnergy:
                    return new KeyValuePair<string, string>("Common", "icon_koh_energy");
                case ResourceType.Gold:
                    return new KeyValuePair<string, string>("Common", "icon_gold");
                default:
                    return new KeyValuePair<string, string>("Common", "icon_energy");
            }
        }
    }
}
