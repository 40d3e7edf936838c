using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// A lasting modifier (buff, debuff, stat bonus) whose stat value grows from MinLevel to
    /// MaxLevel, with the effects it triggers.
    /// </summary>
    [ProtoContract]
    public class StaticAffix : StaticModel, IStaticAffix
    {
        [ProtoMember(1)]
        public string Description { get; set; }

        [ProtoMember(2)]
        public List<string> DescriptionFormulae { get; set; }

        [ProtoMember(3)]
        public int MinLevel { get; set; }

        [ProtoMember(4)]
        public int MaxLevel { get; set; }

        [ProtoMember(5)]
        public float MinLevelStatValue { get; set; }

        [ProtoMember(6)]
        public float MaxLevelStatValue { get; set; }

        [ProtoMember(7)]
        public bool HideInUi { get; set; }

        [ProtoMember(8)]
        public List<StaticEffectRef> Effects { get; set; }

        [ProtoMember(9), JsonProperty("visual_fx_list")]
        public List<int> VisualFxListIds { get; set; }

        [ProtoMember(10), JsonProperty("sound_fx_list")]
        public List<int> SoundFxListIds { get; set; }

        /// <summary>
        /// How long the affix lasts once applied; 0 for an affix that lasts the whole battle.
        /// </summary>
        [ProtoMember(11)]
        public double DurationSeconds { get; set; }

        [JsonIgnore, ProtoIgnore]
        public List<IStaticVisualFx> VisualFxList { get { return StaticDataModel.Instance.GetWhereIdIn(VisualFxListIds, _vfxCache); } }
        [JsonIgnore, ProtoIgnore]
        public List<IStaticSoundFx> SoundFxList { get { return StaticDataModel.Instance.GetWhereIdIn(SoundFxListIds, _sfxCache); } }
        private readonly ModelValueListCache<IStaticVisualFx> _vfxCache = new ModelValueListCache<IStaticVisualFx>();
        private readonly ModelValueListCache<IStaticSoundFx> _sfxCache = new ModelValueListCache<IStaticSoundFx>();

        /// <summary>
        /// The stat value at a level: linear from MinLevelStatValue at MinLevel to
        /// MaxLevelStatValue at MaxLevel, held at the ends.
        /// </summary>
        public float StatValueAtLevel(int level)
        {
            if (MaxLevel <= MinLevel)
            {
                return MinLevelStatValue;
            }
            float t = Math.Max(0f, Math.Min(1f, (level - MinLevel) / (float)(MaxLevel - MinLevel)));
            return MinLevelStatValue + (MaxLevelStatValue - MinLevelStatValue) * t;
        }
    }
}
