using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.leaderboard
{
    /// <summary>
    /// A reward tier of a leaderboard: the ranks it covers and its loot.
    /// </summary>
    [ProtoContract]
    public class StaticLeaderboardTier : StaticModel, IStaticLeaderboardTier
    {
        [ProtoMember(1)]
        public int LeaderboardId { get; set; }

        [ProtoMember(2)]
        public int MinRank { get; set; }

        [ProtoMember(3)]
        public int MaxRank { get; set; }

        [ProtoMember(4)]
        public int LootCategoryGroupId { get; set; }
    }
}
