/*
 * Defines a monster's static data record: appearance, skills, affixes, health, rank, and
 * event-dependent loot and currency rewards, serialized through protobuf field numbers.
 * Event-keyed lists are wrapped into new StaticEventField views on each read. Stored sound id
 * lists are resolved against StaticDataModel when read.
 */
using System.Collections.Generic;

using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.loot;
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.dungeon
{

    [ProtoContract]
	public class StaticMonster : StaticModel, IStaticMonster
	{
		[ProtoMember(1)]
		public List<StaticAffixGroup> Affixes { get; set; }
	
		[ProtoMember(2)]
		public string Character { get; set; }
	
		[ProtoMember(3)]
		public string Texture { get; set; }

		[ProtoMember(4)]
		public List<StaticSkillRef> Skills { get; set; }

		[ProtoMember(5)]
		public int DisplayLevel { get; set; }

		[ProtoMember(6)]
		[JsonProperty("loot_category_group_id")]
		public List<StaticEventFieldPair<float>> LootCategoryGroupIdPairs { get; set; }
		/// <summary>
		/// A float wrapper holds the loot category group id, so each read builds a fresh
		/// StaticEventField over LootCategoryGroupIdPairs.
		/// </summary>
		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> LootCategoryGroupId { get { return new StaticEventField<float>(LootCategoryGroupIdPairs); } }

        [ProtoMember(8)]
        [JsonProperty("soft_currency_reward")]
        public List<StaticEventFieldPair<float>> SoftCurrencyRewardPairs { get; set; }
        [JsonIgnore, ProtoIgnore]
        public StaticEventField<float> SoftCurrencyReward { get { return new StaticEventField<float>(SoftCurrencyRewardPairs); } }

        [ProtoMember(9)]
		public float Scale { get; set; }

		[ProtoMember(10)]
		[JsonProperty("death_sfx")]
		public List<int> DeathSfxIds { get; set; }

        /// <summary>
        /// Resolves DeathSfxIds on every read with no cache argument, unlike the cached lookups in
        /// StaticDungeon.
        /// </summary>
        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticSoundFx> DeathSfx { get { return StaticDataModel.Instance.GetWhereIdIn<IStaticSoundFx>(DeathSfxIds); } }

        [ProtoMember(11)]
		public int Health { get; set; }

		[ProtoMember(12)]
		public bool TrackHealth { get; set; }

		[ProtoMember(13)]
		public MonsterRank Rank { get; set; }

        /// <summary>
        /// An iterator that yields one LeveledSkill per skill reference, in list order. Nothing
        /// runs until the result is enumerated, and each enumeration creates new LeveledSkill
        /// objects.
        /// </summary>
        public IEnumerable<LeveledSkill> GetLeveledSkills()
        {
            foreach (var skillRef in Skills)
            {
                yield return new LeveledSkill(skillRef.StaticSkillId, skillRef.Level);
            }
        }

    }
}
