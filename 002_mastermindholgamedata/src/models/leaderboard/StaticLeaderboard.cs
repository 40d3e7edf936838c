using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.leaderboard
{
    /// <summary>
    /// A leaderboard: whether players or guilds are ranked; runs while its event runs.
    /// </summary>
    [ProtoContract]
    public class StaticLeaderboard : StaticLimitedModel, IStaticLeaderboard
    {
        [ProtoMember(1)]
        public LeaderboardEntity Entity { get; set; }

        [ProtoMember(2)]
        public string Description { get; set; }

        [ProtoMember(3)]
        public string Icon { get; set; }

        [ProtoMember(4)]
        public string MetricName { get; set; }

        [ProtoMember(5)]
        public string FeaturedRewardTitle { get; set; }

        [ProtoMember(6)]
        public string FeaturedRewardDescription { get; set; }
    }
}
