/*
 * Read-only contract for an equipment row, implemented by StaticEquipment. Hero class, slot,
 * rarity and evolve result are exposed as resolved rows, while skills, evolve items and cost stay
 * reference objects.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.equipment
{
    /// <summary>
    /// A row of the equipment table.
    /// </summary>
    public interface IStaticEquipment : IStaticModel
    {
        string Icon { get; }
        string CrateIcon { get; }
        string PluralDisplayName { get; }
        float SalvageStatBoost { get; }
        List<StaticSkillRef> Skills { get; }
        int XpCurve { get; }
        IStaticHero HeroClass { get; }
        IStaticEquipmentSlot Slot { get; }
        IStaticRarity Rarity { get; }
        float AttackStat { get; }
        float HealthStat { get; }
        float HealingStat { get; }
        int SkillPower { get; }
        int MaxLevel { get; }
        int EvoLevel { get; }
        float MaxStatBoost { get; }
        int EvolveEquipmentId { get; }
        List<StaticEvolveItemRef> EvolveRequiredItems { get; }
        StaticEquipmentCostRef Cost { get; }
        bool DontShowEquipNewUi { get; }
        /// <summary>
        /// Null when the row has no evolve target, which StaticEquipment returns for ids of zero or
        /// less.
        /// </summary>
        IStaticEquipment EvolveResultEquipment { get; }
        /// <summary>
        /// True only when the slot lookup yields a row, so items without a slot report false.
        /// </summary>
        bool IsEquipment { get; }
        List<IStaticVisualFx> VisualFxList { get; }
        string ModelKey { get; }
        string TextureKey { get; }
    }
}
