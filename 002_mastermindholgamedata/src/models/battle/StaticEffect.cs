/*
 * Holds one effect row as loaded from static data: protobuf-net reads it by the ProtoMember
 * numbers and Json.NET by property or JsonProperty names. Relations are stored only as ids or
 * StaticEffectRef lists, and the ignored properties resolve those ids through StaticDataModel on
 * each read, so serialized data never holds the resolved objects. LeveledEffect expands the child
 * and critical-hit refs into leveled trees and turns AffixIds into its LeveledAffix list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// An effect of a skill or affix: its child effects, the affixes it applies, the monsters it
    /// summons, and its sounds and visuals.
    /// </summary>
    [ProtoContract]
    public class StaticEffect : StaticModel, IStaticEffect
    {
        /// <summary>
        /// ProtoMember numbers identify fields in the binary data, so existing numbers must not be
        /// reused or renumbered. New fields need fresh numbers after 15.
        /// </summary>
        [ProtoMember(1)]
        public List<StaticEffectRef> Effects { get; set; }

        [ProtoMember(2)]
        public List<StaticEffectRef> CriticalHitEffects { get; set; }

        /// <summary>
        /// The JSON key differs from the property name, so the Ids suffix exists only in code. The
        /// property can be renamed, but the key string must stay as it is.
        /// </summary>
        [ProtoMember(3), JsonProperty("affixes")]
        public List<int> AffixIds { get; set; }

        [ProtoMember(4), JsonProperty("summon_monsters")]
        public List<int> SummonMonsterIds { get; set; }

        /// <summary>
        /// Members without JsonProperty carry no explicit JSON key, so their JSON name follows the
        /// property name under the serializer's settings.
        /// </summary>
        [ProtoMember(5)]
        public float RadiusYards { get; set; }

        [ProtoMember(6)]
        public bool ProjectileReversed { get; set; }

        [ProtoMember(7)]
        public bool ShowMissFloatyText { get; set; }

        [ProtoMember(8)]
        public bool ShowResistFloatyText { get; set; }

        [ProtoMember(9)]
        public bool ShowCriticalFloatyText { get; set; }

        [ProtoMember(10), JsonProperty("visual_fx_list")]
        public List<int> VisualFxListIds { get; set; }

        [ProtoMember(11), JsonProperty("impact_visual_fx_list")]
        public List<int> ImpactVisualFxListIds { get; set; }

        [ProtoMember(12), JsonProperty("projectile_visual_fx_list")]
        public List<int> ProjectileVisualFxListIds { get; set; }

        [ProtoMember(13), JsonProperty("sound_fx_list")]
        public List<int> SoundFxListIds { get; set; }

        [ProtoMember(14), JsonProperty("impact_sound_fx_list")]
        public List<int> ImpactSoundFxListIds { get; set; }

        [ProtoMember(15), JsonProperty("resist_miss_sound_fx_list")]
        public List<int> ResistMissSoundFxListIds { get; set; }

        /// <summary>
        /// Each resolved list passes its id list, unchanged even when null, together with its own
        /// cache object to GetWhereIdIn. All of these are excluded from both serializers, so they
        /// are never written back.
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public List<IStaticMonster> SummonMonsters { get { return StaticDataModel.Instance.GetWhereIdIn(SummonMonsterIds, _summonCache); } }
        [JsonIgnore, ProtoIgnore]
        public List<IStaticVisualFx> VisualFxList { get { return StaticDataModel.Instance.GetWhereIdIn(VisualFxListIds, _vfxCache); } }
        [JsonIgnore, ProtoIgnore]
        public List<IStaticVisualFx> ImpactVisualFxList { get { return StaticDataModel.Instance.GetWhereIdIn(ImpactVisualFxListIds, _impactVfxCache); } }
        [JsonIgnore, ProtoIgnore]
        public List<IStaticVisualFx> ProjectileVisualFxList { get { return StaticDataModel.Instance.GetWhereIdIn(ProjectileVisualFxListIds, _projectileVfxCache); } }
        [JsonIgnore, ProtoIgnore]
        public List<IStaticSoundFx> SoundFxList { get { return StaticDataModel.Instance.GetWhereIdIn(SoundFxListIds, _sfxCache); } }
        [JsonIgnore, ProtoIgnore]
        public List<IStaticSoundFx> ImpactSoundFxList { get { return StaticDataModel.Instance.GetWhereIdIn(ImpactSoundFxListIds, _impactSfxCache); } }
        [JsonIgnore, ProtoIgnore]
        public List<IStaticSoundFx> ResistMissSoundFxList { get { return StaticDataModel.Instance.GetWhereIdIn(ResistMissSoundFxListIds, _resistMissSfxCache); } }

        /// <summary>
        /// There is one cache instance per list property, created with the row and never replaced,
        /// so no two lists hand the same cache to GetWhereIdIn.
        /// </summary>
        private readonly ModelValueListCache<IStaticMonster> _summonCache = new ModelValueListCache<IStaticMonster>();
        private readonly ModelValueListCache<IStaticVisualFx> _vfxCache = new ModelValueListCache<IStaticVisualFx>();
        private readonly ModelValueListCache<IStaticVisualFx> _impactVfxCache = new ModelValueListCache<IStaticVisualFx>();
        private readonly ModelValueListCache<IStaticVisualFx> _projectileVfxCache = new ModelValueListCache<IStaticVisualFx>();
        private readonly ModelValueListCache<IStaticSoundFx> _sfxCache = new ModelValueListCache<IStaticSoundFx>();
        private readonly ModelValueListCache<IStaticSoundFx> _impactSfxCache = new ModelValueListCache<IStaticSoundFx>();
        private readonly ModelValueListCache<IStaticSoundFx> _resistMissSfxCache = new ModelValueListCache<IStaticSoundFx>();
    }
}
