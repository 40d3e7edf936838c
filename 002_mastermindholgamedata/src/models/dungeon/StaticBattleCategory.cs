/*
 * Stores one battle_category row for protobuf-net under fixed field numbers and exposes it through
 * IStaticBattleCategory. All links to other data are plain ids, and none are resolved here.
 */
using System.Collections.Generic;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// One battle of a dungeon: its number, the battles it expands to, and its rewards.
    /// </summary>
    [ProtoContract]
    public class StaticBattleCategory : StaticModel, IStaticBattleCategory
    {
        /// <summary>
        /// Every member is a plain serialized value. The ProtoMember numbers, not the declaration
        /// order, define the binary layout, so they must stay unchanged.
        /// </summary>
        [ProtoMember(1)]
        public int DungeonId { get; set; }

        [ProtoMember(2)]
        public int BattleNum { get; set; }

        [ProtoMember(3)]
        public int BattleGroupId { get; set; }

        [ProtoMember(4)]
        public float MinSpawnDelaySeconds { get; set; }

        [ProtoMember(5)]
        public List<StaticCurrencyRewardsRef> CurrencyRewards { get; set; }

        [ProtoMember(6)]
        public int LootCategoryGroupId { get; set; }

        [ProtoMember(7)]
        public int RaidBossDifficultyGroupId { get; set; }

        [ProtoMember(8)]
        public string Description { get; set; }

        [ProtoMember(9)]
        public string WorldIcon { get; set; }
    }
}
