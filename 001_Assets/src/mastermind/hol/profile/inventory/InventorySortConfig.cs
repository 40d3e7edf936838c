/*
 * Holds the inventory screen's filter and sort choices and turns them into delegates for equipment
 * and for materials. Each filter getter starts from a function that rejects everything and adds
 * one test per enabled category through the Or helper. It then narrows the result with And, so
 * only items tied to no hero or to HeroClass remain. The sort getters return a float key: rarity
 * for materials, and the stat named by EquipmentStatType for equipment. The boolean flags are read
 * when a delegate is built, but HeroClass is read each time a delegate runs.
 */
using System;
using mastermind.core.util;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using UnityEngine;

namespace mastermind.hol.profile.inventory
{
    public class InventorySortConfig
    {
        /// <summary>
        /// Compared by reference through the interface; when this is null, only items whose own
        /// HeroClass is null pass the filters.
        /// </summary>
        public IStaticHero HeroClass; //only show equipment associted with this hero (including null)
        /// <summary>
        /// Chooses which panel InventorySortView shows and which of its settings it reads and
        /// writes.
        /// </summary>
        public InventoryType InventoryType;
        /// <summary>
        /// The four slot flags default to true, so a fresh config lets equipment of every slot
        /// through.
        /// </summary>
        public bool Weapons = true;
        public bool Armor = true;
        public bool Helm = true;
        public bool Accessory = true;
        /// <summary>
        /// Both material flags default to false, so a fresh config's material filter keeps only the
        /// reject-all starting function and passes no item.
        /// </summary>
        public bool ShowEnhanceMaterials = false;
        public bool ShowEvoMaterials = false;
        /// <summary>
        /// The default Power makes GetSortFunc key on PowerScore.
        /// </summary>
        public EquipmentStatType EquipmentStatType = EquipmentStatType.Power;

        public Func<PlayerItem, bool> GetMaterialFilterFunc()
        {
            Func<PlayerItem, bool> filterFunc = equipment => false; //nothing shown by default

            if (ShowEnhanceMaterials)
            {
                // Here an enhance material means anything that is not an evolve material; the
                // later IsMaterial test limits it to materials.
                Func<PlayerItem, bool> enhanceMaterialFunc = equipment => !equipment.StaticItem.IsEvolveMaterial();
                filterFunc = filterFunc.Or(enhanceMaterialFunc);
            }

            if (ShowEvoMaterials)
            {
                Func<PlayerItem, bool> evoMaterialsFunc = equipment => equipment.StaticItem.IsEvolveMaterial();
                filterFunc = filterFunc.Or(evoMaterialsFunc);
            }

            // Example: with only ShowEnhanceMaterials set, an item passes when it is a material,
            // is not an evolve material, and has a null HeroClass or this HeroClass.
            Func<PlayerItem, bool> materialFunc = playerItem => playerItem.StaticItem.IsMaterial(); //must be a material
            filterFunc = filterFunc.And(materialFunc);

            // The lambda captures this, so it reads HeroClass at call time, not when the filter is
            // built.
            Func<PlayerItem, bool> heroClassFunc = playerItem => playerItem.StaticItem.HeroClass == null || playerItem.StaticItem.HeroClass == HeroClass; //no hero associated, or it's associated to this hero
            filterFunc = filterFunc.And(heroClassFunc);

            return filterFunc;
        }

        public Predicate<PlayerEquipment> GetFilterFunc()
        {
            Func<PlayerEquipment, bool> filterFunc = equipment => false; //nothing shown by default

            if (Weapons)
            {
                // Each slot test also requires IsEquipment, so a non-equipment entry is rejected
                // even when its slot type matches.
                Func<PlayerEquipment, bool> weaponFunc = equipment => equipment.StaticEquipment.IsEquipment && equipment.StaticEquipment.Slot.Type == SlotType.Weapon;
                filterFunc = filterFunc.Or(weaponFunc);
            }

            if (Armor)
            {
                Func<PlayerEquipment, bool> armorFunc = equipment => equipment.StaticEquipment.IsEquipment && equipment.StaticEquipment.Slot.Type == SlotType.Armor;
                filterFunc = filterFunc.Or(armorFunc);
            }

            if (Helm)
            {
                Func<PlayerEquipment, bool> helmFunc = equipment => equipment.StaticEquipment.IsEquipment && equipment.StaticEquipment.Slot.Type == SlotType.Helm;
                filterFunc = filterFunc.Or(helmFunc);
            }

            if (Accessory)
            {
                Func<PlayerEquipment, bool> accessoryFunc = equipment => equipment.StaticEquipment.IsEquipment && equipment.StaticEquipment.Slot.Type == SlotType.Accessory;
                filterFunc = filterFunc.Or(accessoryFunc);
            }

            Func<PlayerEquipment, bool> heroClassFunc = equipment => equipment.StaticEquipment.HeroClass == null || equipment.StaticEquipment.HeroClass == HeroClass; //no hero associated, or it's associated to this hero
            filterFunc = filterFunc.And(heroClassFunc);

            // Func and Predicate are distinct delegate types, so the composed Func is wrapped in a
            // lambda rather than cast.
            return x => filterFunc(x);
        }

        public Func<PlayerItem, float> GetMaterialSortFunc()
        {
            // Rarity Id is the only key, so items of equal rarity tie.
            Func<PlayerItem, float> sortFunc = playerItem => playerItem.StaticItem.Rarity.Id; //sort by rarity by default

            return sortFunc;
        }

        public Func<PlayerEquipment, float> GetSortFunc()
        {
            // Any EquipmentStatType without a case below keeps this constant, and every item gets
            // the same key.
            Func<PlayerEquipment, float> sortFunc = equipment => 1; //no sorting by default

            switch (EquipmentStatType)
            {
                case EquipmentStatType.Damage:
                    sortFunc = equipment => equipment.AttackStat;
                    break;

                case EquipmentStatType.Healing:
                    sortFunc = equipment => equipment.HealingStat;
                    break;

                case EquipmentStatType.Health:
                    sortFunc = equipment => equipment.HealthStat;
                    break;

                case EquipmentStatType.Level:
                    sortFunc = equipment => equipment.Level;
                    break;

                case EquipmentStatType.NumAffixesUnlocked:
                    sortFunc = equipment => equipment.NumAffixesUnlocked;
                    break;

                case EquipmentStatType.Power:
                    sortFunc = equipment => equipment.PowerScore;
                    break;

                case EquipmentStatType.Rarity:
                    sortFunc = equipment => equipment.StaticEquipment.Rarity.Id;
                    break;

                case EquipmentStatType.SkillLevel:
                    sortFunc = equipment => equipment.GetActivatableSkill().Level;
                    break;
            }

            return sortFunc;
        }
    }
}
