using System;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// Represents a single skill that can be used in battle. For characters, it is a skill the character can cast. For
    /// AI enemies, this defines the skills that the AI can use.
    /// </summary>
    [ProtoContract]
    public class StaticSkill : StaticModel, IStaticSkill
    {
        /// <summary>
        /// Backs MinRangeYards and starts at 0. The getter clamps it, so a negative stored value
        /// still reads as 0.
        /// </summary>
        private float _minRangeYards;

        /// <summary>
        /// The duration of the AI global cooldown in seconds.
        /// </summary>
        [ProtoMember(1)]
        public double AiGlobalCooldownSeconds { get; set; }

        /// <summary>
        /// Paired with AiMinLevelCooldown. Each per-level value has a separate entry for the
        /// minimum and maximum skill level.
        /// </summary>
        [ProtoMember(2)]
        public double AiMaxLevelCooldown { get; set; }

        [ProtoMember(3)]
        public double AiMinLevelCooldown { get; set; }

        /// <summary>
        /// The name of the animation clip to play when executing the skill.
        /// </summary>
        [ProtoMember(4)]
        public string Animation { get; set; }

        /// <summary>
        /// Time removed from channeling progress by an interruption, paired with
        /// MaxNumChannelingProgressRemovals.
        /// </summary>
        [ProtoMember(5)]
        public float ChannelingProgressRemovalSeconds { get; set; }

        /// <summary>
        /// The amount of time to runs the casting process in a (bad) loop to keep it open. Affects channeling skills only.
        ///
        /// 0 won't reset the casting process at all, meaning it will stop channeling and start the cooldown as soon as
        /// the initial cast is triggered.
        ///
        /// >0 will reset the processes' expiration time down to this amount if it ends up being lower. This keeps it
        /// open for longer than normal and results in the skill starting at multiple subsequent triggers.
        /// </summary>
        [ProtoMember(6)]
        public float ChannelingRecastSeconds { get; set; }

        /// <summary>
        /// The number of seconds after starting to cast the skill before the result is triggered. Affects channeling
        /// skills only.
        /// </summary>
        [ProtoMember(7)]
        public float ChannelingTimeSeconds { get; set; }

        /// <summary>
        /// Has an explicit JSON name because the property name carries an "Ids" suffix that the
        /// JSON key does not.
        /// </summary>
        [JsonProperty("channeling_visual_fx_list")]
        [ProtoMember(8)]
        public List<int> ChannelingVisualFxListIds { get; set; }

        /// <summary>
        /// Resolved from ChannelingVisualFxListIds through the shared StaticDataModel on each read.
        /// It is excluded from both serializers so that only the ids are stored.
        /// </summary>
        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticVisualFx> ChannelingVisualFxList
        {
            // Each resolved list gets its own cache instance. Reusing another list's cache here
            // would mix results between lists.
            get { return StaticDataModel.Instance.GetWhereIdIn(ChannelingVisualFxListIds, _channellingVfxCacheValues); }
        }

        [ProtoMember(9)]
        public float CastingProgressRemovalSeconds { get; set; }

        [ProtoMember(10)]
        public string Description { get; set; }
        [ProtoMember(11)]
        public List<string> DescriptionFormulae { get; set; }
        [ProtoMember(12)]
        public List<StaticEffectRef> Effects { get; set; }
        [ProtoMember(13)]
        public HashSet<string> ExcludedTargetAffixTags { get; set; }
        [ProtoMember(14)]
        public double GlobalCooldownSeconds { get; set; }
        [ProtoMember(15)]
        public string Icon { get; set; }
        [ProtoMember(16)]
        public bool IsActivatable { get; set; }
        [ProtoMember(17)]
        public bool IsAiCooldownReducible { get; set; }
        [ProtoMember(18)]
        public bool IsGlobalCooldownReducible { get; set; }

        [ProtoMember(19)]
        public float MaxRangeYards
        {
            // Negative ranges clamp to 0 here. The unset default of positive infinity passes
            // through unchanged. For example, a stored value of -5 reads as 0.
            get { return Math.Max(_maxRangeYards, 0); }
            set { _maxRangeYards = value; }
        }

        [ProtoMember(20)]
        public float MinRangeYards
        {
            // Same clamp as MaxRangeYards, so the minimum range never reads below 0. Nothing here
            // checks that it stays at or under MaxRangeYards.
            get { return Math.Max(_minRangeYards, 0); }
            set { _minRangeYards = value; }
        }

        /// <summary>
        /// The level that a character has to be to learn this skill.
        /// </summary>
        [ProtoMember(21)]
        public int MinLevel { get; set; }

        /// <summary>
        /// The highest level that a character can get this skill to. Typically 100, but it can be smaller depending on
        /// playtesting results.
        /// </summary>
        [ProtoMember(22)]
        public int MaxLevel { get; set; }

        /// <summary>
        /// Per-level values below come in Min/Max pairs covering the skill's MinLevel to MaxLevel
        /// range.
        /// </summary>
        [ProtoMember(23)]
        public double MinLevelCastTimeSeconds { get; set; }

        [ProtoMember(24)]
        public double MaxLevelCastTimeSeconds { get; set; }

        [ProtoMember(25)]
        public double MinLevelStartupDelaySeconds { get; set; }

        [ProtoMember(26)]
        public double MaxLevelStartupDelaySeconds { get; set; }

        [ProtoMember(27)]
        public double MinLevelCooldownSeconds { get; set; }

        [ProtoMember(28)]
        public double MaxLevelCooldownSeconds { get; set; }

        [ProtoMember(29)]
        public float MinLevelManaCost { get; set; }

        [ProtoMember(30)]
        public float MaxLevelManaCost { get; set; }

        /// <summary>
        /// The maximum number of times that the casting process can be pushed back by being attacked. Once this limit
        /// is met, the cast will execute as if attacks don't trigger the removal at all.
        ///
        /// Only used when CastingProgressRemovalSeconds > 0.
        ///
        /// Only valid values are -1 and up. -1 is the normal functioning. 0 means that the cast won't be removed at all,
        /// and >0 is the number of times it can be removed.
        /// </summary>
        [ProtoMember(31)]
        public int MaxNumCastingProgressRemovals { get; set; }

        /// <summary>
        /// Channeling counterpart of MaxNumCastingProgressRemovals.
        /// </summary>
        [ProtoMember(32)]
        public int MaxNumChannelingProgressRemovals { get; set; }

        [ProtoMember(33)]
        public float MinTargetHealthPercent { get; set; }
        /// <summary>
        /// Defaults to 100 rather than 0 so that, with MinTargetHealthPercent at 0, an unset skill
        /// accepts targets at any health.
        /// </summary>
        private float _maxTargetHealthPercent = 100.0f;
        [ProtoMember(34)]
        public float MaxTargetHealthPercent
        {
            get { return _maxTargetHealthPercent; }
            set { _maxTargetHealthPercent = value; }
        }
        [ProtoMember(35)]
        public float MinTargetManaPercent { get; set; }
        /// <summary>
        /// Defaults to 100 so that an unset upper bound allows any target mana level.
        /// </summary>
        private float _maxTargetManaPercent = 100.0f;
        [ProtoMember(36)]
        public float MaxTargetManaPercent
        {
            get { return _maxTargetManaPercent; }
            set { _maxTargetManaPercent = value; }
        }

        /// <summary>
        /// The skill is only available when the user's health is at or above this value.
        /// </summary>
        [ProtoMember(37)]
        public float MinHealthPercent { get; set; }
        /// <summary>
        /// Defaults to 100 so that, without configuration, the user's health never blocks the
        /// skill.
        /// </summary>
        private float _maxHealthPercent = 100.0f;
        [ProtoMember(38)]
        public float MaxHealthPercent
        {
            get { return _maxHealthPercent; }
            set { _maxHealthPercent = value; }
        }
        [ProtoMember(39)]
        public float MinManaPercent { get; set; }
        /// <summary>
        /// Defaults to 100 so that, without configuration, the user's mana never blocks the skill.
        /// </summary>
        private float _maxManaPercent = 100.0f;
        [ProtoMember(40)]
        public float MaxManaPercent
        {
            get { return _maxManaPercent; }
            set { _maxManaPercent = value; }
        }

        /// <summary>
        /// The skill is only available when the battle stage has been running at least this long, or the combatant has
        /// been in combat with a monster at or below its minion threshold level for at least this long.
        /// </summary>
        [ProtoMember(41)]
        public float MinBattleTimeSeconds { get; set; }
        /// <summary>
        /// Defaults to -1 rather than 0. A 0 default would mean a zero-second window, so this value
        /// stands apart from any real time limit.
        /// </summary>
        private float _maxBattleTimeSeconds = -1.0f;
        [ProtoMember(42)]
        public float MaxBattleTimeSeconds
        {
            get { return _maxBattleTimeSeconds; }
            set { _maxBattleTimeSeconds = value; }
        }
        [ProtoMember(43)]
        public int PowerBaseAmount { get; set; }

        /// <summary>
        /// A multiplier for how much impact the level and skill destination bonus has toward increasing the skill's
        /// power level. Typically .5.
        /// </summary>
        [ProtoMember(44)]
        public float PowerScalar { get; set; }

        /// <summary>
        /// 0 means that the combatant will not cast this skill until any higher-priority (lower number) skills receive
        /// 0 weighting for prospective targets. 100 means that the combatant will attempt to cast this skill before
        /// any others with the same weight.
        /// </summary>
        [ProtoMember(45)]
        public int Priority { get; set; }
 
        /// <summary>
        /// Complements ExcludedTargetAffixTags when filtering targets by affix tags.
        /// </summary>
        [ProtoMember(46)]
        public HashSet<string> RequiredTargetAffixTags { get; set; }

        [ProtoMember(47)]
        public HashSet<string> Tags { get; set; }
        [ProtoMember(48)]
        public SkillTarget TargetType { get; set; }

        /// <summary>
        /// Whether this skill is cast on the self, an opponent, an entire team, etc.
        /// </summary>
        [ProtoMember(49)]
        public SkillTargetListType TargetListType { get; set; }

        /// <summary>
        /// How often AI should cast this relative to other AI skills.
        /// </summary>
        [ProtoMember(50)]
        public float Weight { get; set; }

        /// <summary>
        /// The JSON key lacks the "Ids" suffix, so its name is set explicitly.
        /// </summary>
        [ProtoMember(51)]
        [JsonProperty("casting_sfx")]
        public List<int> CastingSfxIds { get; set; }

        /// <summary>
        /// Excluded from both serializers. Only CastingSfxIds is persisted, and the records are
        /// looked up in the shared StaticDataModel.
        /// </summary>
        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticSoundFx> CastingSfx
        {
            get { return StaticDataModel.Instance.GetWhereIdIn(CastingSfxIds, _castingSfxCacheValues); }
        }

        [ProtoMember(52)]
        [JsonProperty("execute_cast_sfx")]
        public List<int> ExecuteCastSfxIds { get; set; }

        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticSoundFx> ExecuteCastSfx
        {
            get { return StaticDataModel.Instance.GetWhereIdIn(ExecuteCastSfxIds, _executeCastSfxCacheValues); }
        }

        [JsonProperty("channeling_sfx")]
        [ProtoMember(53)]
        public List<int> ChannelingSfxIds { get; set; }

        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticSoundFx> ChannelingSfx
        {
            get { return StaticDataModel.Instance.GetWhereIdIn(ChannelingSfxIds, _channellingSfxCacheValues); }
        }

        [ProtoMember(54)]
        public SkillUiTargetType UiTargetType { get; set; }

        [ProtoMember(55)]
        public float ChannelingFirstCastSeconds { get; set; }

        [ProtoMember(56)]
        public float AnimationSpeed { get; set; }

        /// <summary>
        /// One cache per resolved list. These are instance fields, so each skill keeps its own
        /// resolved values.
        /// </summary>
        private readonly ModelValueListCache<IStaticSoundFx> _channellingSfxCacheValues =
            new ModelValueListCache<IStaticSoundFx>();
        private readonly ModelValueListCache<IStaticVisualFx> _channellingVfxCacheValues =
            new ModelValueListCache<IStaticVisualFx>();
        private readonly ModelValueListCache<IStaticSoundFx> _executeCastSfxCacheValues =
            new ModelValueListCache<IStaticSoundFx>();
        private readonly ModelValueListCache<IStaticSoundFx> _castingSfxCacheValues =
            new ModelValueListCache<IStaticSoundFx>();
        private readonly ModelValueListCache<IStaticVisualFx> _castingVfxCacheValues =
            new ModelValueListCache<IStaticVisualFx>();
        /// <summary>
        /// Starts at positive infinity, so a skill whose range is never set reads as having no
        /// upper range limit.
        /// </summary>
        private float _maxRangeYards = float.PositiveInfinity;

        /// <summary>
        /// Tag numbers 57 and 59 to 62 are not used in this class. Giving a new member one of those
        /// numbers would read any data already stored under it into that member.
        /// </summary>
        [ProtoMember(58)]
        [JsonProperty("casting_visual_fx_list")]
        public List<int> CastingVisualFxListIds { get; set; }

        [JsonIgnore]
        [ProtoIgnore]
        public List<IStaticVisualFx> CastingVisualFxList
        {
            get{ return StaticDataModel.Instance.GetWhereIdIn(CastingVisualFxListIds, _castingVfxCacheValues); }
        }

        [JsonProperty("anim_visual_fx_list")]
        [ProtoMember(63)]
        public List<int> AnimVisualFxListIds { get; set; }

        [ProtoIgnore]
        [JsonIgnore]
        public List<IStaticVisualFx> AnimVisualFxList
        {
            get { return StaticDataModel.Instance.GetWhereIdIn(AnimVisualFxListIds, _animVfxCacheValues); }
        }

        /// <summary>
        /// Declared after the other caches but used the same way. Its position among the members
        /// has no effect on serialization.
        /// </summary>
        readonly ModelValueListCache<IStaticVisualFx> _animVfxCacheValues = new ModelValueListCache<IStaticVisualFx>();
        /// <summary>
        /// Field 64 is the highest tag used. A new member needs a number no other member has.
        /// </summary>
        [ProtoMember(64)]
        public string DamageDescription { get; set; }

        /// <summary>
        /// Includes only Id and Name, which keeps log output short.
        /// </summary>
        public override string ToString()
        {
            return string.Format("StaticSkill(Id={0}, Name={1})", Id, Name);
        }
    }
}
