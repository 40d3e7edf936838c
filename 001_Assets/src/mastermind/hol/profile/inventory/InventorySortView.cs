/*
 * Popup that edits an InventorySortConfig in place. Init must run first. It keeps the config,
 * hooks both close buttons to one handler, loads the config into the toggles of the panel that
 * matches InventoryType, and shows only that panel. On close, the toggles are copied back into the
 * same config object, OnClose subscribers receive that object, and then the inherited
 * OnCloseTapped runs. Because the caller's own instance is changed, the caller sees the new
 * choices even without subscribing.
 */
using UnityEngine;
using Assets.scripts.mastermind.UI;

namespace mastermind.hol.profile.inventory
{
    public class InventorySortView : PopupView
    {
        [SerializeField]
        public GameObject EquipmentContainer;

        [SerializeField]
        public UIButton EquipmentCloseButton;

        [SerializeField]
        public GameObject MaterialContainer;

        [SerializeField]
        public UIButton MaterialCloseButton;

        //EQUIP FILTERS

        [SerializeField]
        public UIToggle WeaponFilter;

        [SerializeField]
        public UIToggle ArmorFilter;

        [SerializeField]
        public UIToggle HelmFilter;

        [SerializeField]
        public UIToggle AccessoryFilter;

        [SerializeField]
        public UIToggle SortLevel;

        [SerializeField]
        public UIToggle SortPower;

        [SerializeField]
        public UIToggle SortDamage;

        [SerializeField]
        public UIToggle SortHealing;

        [SerializeField]
        public UIToggle SortHealth;

        [SerializeField]
        public UIToggle SortRarity;

        //MATERIAL FILTERS

        [SerializeField]
        public UIToggle EnhanceMaterialToggle;

        [SerializeField]
        public UIToggle EvolveMaterialToggle;

        private InventorySortConfig _inventorySortConfig;

        /// <summary>
        /// Subscribers get the same instance that was passed to Init, already updated from the
        /// toggles.
        /// </summary>
        public delegate void CloseDelegate(InventorySortConfig inventorySortConfig);

        public event CloseDelegate OnClose;

        public void Init(InventorySortConfig inventorySortConfig)
        {
            _inventorySortConfig = inventorySortConfig;

            // Both buttons are hooked whatever the type, since the hidden panel's button cannot be
            // tapped anyway.
            EventDelegate.Add(EquipmentCloseButton.onClick, CloseButtonTapped);
            EventDelegate.Add(MaterialCloseButton.onClick, CloseButtonTapped);

            // Any type other than Equipment takes the material branch, while the containers below
            // are shown only on an exact match of Equipment or Material.
            if (_inventorySortConfig.InventoryType == InventoryType.Equipment)
            {
                //equipment settings
                WeaponFilter.value = _inventorySortConfig.Weapons;
                ArmorFilter.value = _inventorySortConfig.Armor;
                HelmFilter.value = _inventorySortConfig.Helm;
                AccessoryFilter.value = _inventorySortConfig.Accessory;

                // Each sort toggle is on only for its own stat; a config set to a stat with no
                // toggle here, such as Level's neighbours NumAffixesUnlocked or SkillLevel, leaves
                // all six off.
                SortLevel.value = _inventorySortConfig.EquipmentStatType == EquipmentStatType.Level;
                SortPower.value = _inventorySortConfig.EquipmentStatType == EquipmentStatType.Power;
                SortDamage.value = _inventorySortConfig.EquipmentStatType == EquipmentStatType.Damage;
                SortHealing.value = _inventorySortConfig.EquipmentStatType == EquipmentStatType.Healing;
                SortHealth.value = _inventorySortConfig.EquipmentStatType == EquipmentStatType.Health;
                SortRarity.value = _inventorySortConfig.EquipmentStatType == EquipmentStatType.Rarity;
                // The inherited CloseButton is pointed at the visible panel's button.
                CloseButton = EquipmentCloseButton;
            }
            else //inventory type is material
            {
                //material settings
                EnhanceMaterialToggle.value = _inventorySortConfig.ShowEnhanceMaterials;
                EvolveMaterialToggle.value = _inventorySortConfig.ShowEvoMaterials;
                CloseButton = MaterialCloseButton;
            }

            // Exactly one container is active for Equipment or Material, so only the toggles
            // loaded above are visible.
            EquipmentContainer.SetActive(_inventorySortConfig.InventoryType == InventoryType.Equipment);
            MaterialContainer.SetActive(_inventorySortConfig.InventoryType == InventoryType.Material);
        }

        private void CloseButtonTapped()
        {
            // Only the visible panel's toggles are read back; the other panel's fields in the
            // config keep their earlier values.
            if (_inventorySortConfig.InventoryType == InventoryType.Equipment)
            {
                //equipment settings
                _inventorySortConfig.Weapons = WeaponFilter.value;
                _inventorySortConfig.Armor = ArmorFilter.value;
                _inventorySortConfig.Helm = HelmFilter.value;
                _inventorySortConfig.Accessory = AccessoryFilter.value;

                // The first checked toggle in this order wins; if none is checked,
                // EquipmentStatType keeps its previous value, so a config on SkillLevel stays on
                // SkillLevel.
                if (SortLevel.value)
                {
                    _inventorySortConfig.EquipmentStatType = EquipmentStatType.Level;
                }
                else if (SortPower.value)
                {
                    _inventorySortConfig.EquipmentStatType = EquipmentStatType.Power;
                }
                else if (SortDamage.value)
                {
                    _inventorySortConfig.EquipmentStatType = EquipmentStatType.Damage;
                }
                else if (SortHealing.value)
                {
                    _inventorySortConfig.EquipmentStatType = EquipmentStatType.Healing;
                }
                else if (SortHealth.value)
                {
                    _inventorySortConfig.EquipmentStatType = EquipmentStatType.Health;
                }
                else if (SortRarity.value)
                {
                    _inventorySortConfig.EquipmentStatType = EquipmentStatType.Rarity;
                }
            }
            else //inventory type is material
            {
                //material settings
                _inventorySortConfig.ShowEnhanceMaterials  = EnhanceMaterialToggle.value;
                _inventorySortConfig.ShowEvoMaterials = EvolveMaterialToggle.value;
            }

            // The event is null when nobody has subscribed.
            if (OnClose != null)
            {
                OnClose(_inventorySortConfig);
            }

            // This runs after OnClose, so subscribers handle the updated config before the popup's
            // own close handling.
            OnCloseTapped();
        }
    }
}
