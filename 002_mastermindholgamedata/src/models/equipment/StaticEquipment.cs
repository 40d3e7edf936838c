/*
 * Holds an equipment row as loaded by protobuf-net and Json.NET, storing hero class, slot, rarity,
 * evolve target and visual effects as ids. The ignored getters turn those ids into rows through
 * StaticDataModel on every read, so each access repeats the lookup. Only the visual effect list
 * goes through a per-row cache object. IsEquipment and EvolveResultEquipment are derived entirely
 * from those lookups.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.equipment
{
    /// <summary>
    /// A piece of equipment: its hero, slot, rarity, icons, skills and experience curve.
    /// </summary>
    [ProtoContract]
    public class StaticEquipment : StaticModel, IStaticEquipment
    {
        /// <summary>
        /// The JSON keys name the related row without an id suffix, while the property adds one.
        /// The resolved counterparts below use the bare names.
        /// </summary>
        [ProtoMember(1), JsonProperty("hero_class")]
        public int HeroClassId { get; set; }

        [ProtoMember(2), JsonProperty("slot")]
        public int SlotId { get; set; }

        [ProtoMember(3), JsonProperty("rarity")]
        public int RarityId { get; set; }

        [ProtoMember(4)]
        public string Icon { get; set; }

        [ProtoMember(5)]
        public string CrateIcon { get; set; }

        [ProtoMember(6)]
        public string PluralDisplayName { get; set; }

        [ProtoMember(7)]
        public float SalvageStatBoost { get; set; }

        [ProtoMember(8)]
        public List<StaticSkillRef> Skills { get; set; }

        [ProtoMember(9)]
        public int XpCurve { get; set; }

        [JsonIgnore, ProtoIgnore]
        public IStaticHero HeroClass { get { return StaticDataModel.Instance.Get<IStaticHero>(HeroClassId); } }

        [JsonIgnore, ProtoIgnore]
        public IStaticEquipmentSlot Slot { get { return StaticDataModel.Instance.Get<IStaticEquipmentSlot>(SlotId); } }

        [JsonIgnore, ProtoIgnore]
        public IStaticRarity Rarity { get { return StaticDataModel.Instance.Get<IStaticRarity>(RarityId); } }

        [ProtoMember(10)]
        public float AttackStat { get; set; }

        [ProtoMember(11)]
        public float HealthStat { get; set; }

        [ProtoMember(12)]
        public float HealingStat { get; set; }

        [ProtoMember(13)]
        public int SkillPower { get; set; }

        [ProtoMember(14)]
        public int MaxLevel { get; set; }

        [ProtoMember(15)]
        public int EvoLevel { get; set; }

        [ProtoMember(16)]
        public float MaxStatBoost { get; set; }

        /// <summary>
        /// Zero or a negative value means there is no evolve target; see EvolveResultEquipment.
        /// </summary>
        [ProtoMember(17)]
        public int EvolveEquipmentId { get; set; }

        [ProtoMember(18)]
        public List<StaticEvolveItemRef> EvolveRequiredItems { get; set; }

        [ProtoMember(19)]
        public StaticEquipmentCostRef Cost { get; set; }

        [ProtoMember(20)]
        public bool DontShowEquipNewUi { get; set; }

        /// <summary>
        /// The equipment this one evolves into; null at the end of its line.
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public IStaticEquipment EvolveResultEquipment
        {
            // Example: EvolveEquipmentId 0 gives null with no lookup at all, while 15 returns the
            // StaticDataModel lookup for row 15.
            get { return EvolveEquipmentId > 0 ? StaticDataModel.Instance.Get<IStaticEquipment>(EvolveEquipmentId) : null; }
        }

        /// <summary>
        /// Whether the row is gear worn in a slot.
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public bool IsEquipment
        {
            // Each read repeats the Slot lookup, and the result is true exactly when that lookup
            // is non-null.
            get { return Slot != null; }
        }

        /// <summary>
        /// ProtoMember numbers continue at 21 after the derived getters. Their position in the
        /// class does not matter, only that they stay unique and unchanged.
        /// </summary>
        [ProtoMember(21), JsonProperty("visual_fx_list")]
        public List<int> VisualFxListIds { get; set; }

        [JsonIgnore, ProtoIgnore]
        public List<IStaticVisualFx> VisualFxList { get { return StaticDataModel.Instance.GetWhereIdIn(VisualFxListIds, _vfxCache); } }
        private readonly ModelValueListCache<IStaticVisualFx> _vfxCache = new ModelValueListCache<IStaticVisualFx>();

        /// <summary>
        /// Asset keys of the model and texture a hero shows when wearing it.
        /// </summary>
        [ProtoMember(22)]
        public string ModelKey { get; set; }

        [ProtoMember(23)]
        public string TextureKey { get; set; }
    }
}
