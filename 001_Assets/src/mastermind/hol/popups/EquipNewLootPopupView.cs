/*
 * Fills the new-loot popup from one PlayerEquipment: name and class/slot labels styled by rarity,
 * the formatted power, a row of rarity markers, and the item and skill icons. The item is stored
 * for the mediator's equip request. Icons whose atlas is missing or whose sprite name differs are
 * loaded through AtlasLoader, which assigns atlas and sprite in its callback.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using UnityEngine;

namespace mastermind.hol.popups
{
    public class EquipNewLootPopupView : PopupView
    {
        [SerializeField]
        public UILabel EquipmentLabel;
        [SerializeField]
        public UILabel EquipmentDescriptionLabel;
        [SerializeField]
        public UILabel PowerLabel;
        [SerializeField]
        public UITable RarityTable;
        [SerializeField]
        public UISprite Icon;
        [SerializeField]
        public UISprite SkillIcon;
        [SerializeField]
        public UIButton EquipButton;
    
        internal PlayerEquipment PlayerEquipment;

        public void PopulateEquipment(PlayerEquipment playerEquipment)
        {  
            PlayerEquipment = playerEquipment;

            var style = playerEquipment.StaticEquipment.Rarity.MMStyle;

            EquipmentLabel.SetKey(playerEquipment.StaticEquipment.DisplayName);
            EquipmentLabel.GetComponent<MMStyledComponent>().LabelStyle = style;
            EquipmentDescriptionLabel.SetKey("{0} {1}", playerEquipment.StaticEquipment.HeroClass.DisplayName, playerEquipment.StaticEquipment.Slot.DisplayName);
            EquipmentDescriptionLabel.GetComponent<MMStyledComponent>().LabelStyle = style;
            PowerLabel.text = NumberFormatter.Format(playerEquipment.PowerScore);

            RarityTable.gameObject.SetActive(true);

            int rarityLevel = playerEquipment.StaticEquipment.Rarity.Id;

            // Shows the first rarityLevel children and hides the rest. For rarity Id 3 with 5
            // children, children 0 to 2 are active and 3 to 4 are hidden. Reposition then re-lays
            // out the table after these changes.
            int i = 0;
            foreach (Transform child in RarityTable.transform)
            {
                child.gameObject.SetActive(i < rarityLevel); 
                i++;
            }
            RarityTable.Reposition();

            string equipmentSpriteName = playerEquipment.StaticEquipment.Icon;
            // Skipping the load when the same sprite and an atlas are already set avoids reloading
            // when the popup shows the same item again.
            bool spriteNeedsLoad = Icon.spriteName != equipmentSpriteName ||
                                   Icon.atlas == null;
            if (spriteNeedsLoad)
            {
                AtlasLoader.Instance.LoadCachedAtlasForSprite(equipmentSpriteName,
                    (atlas, cached) =>
                    {
                        Icon.atlas = atlas;
                        // The lambda captures the local name, so the sprite assigned is the one
                        // requested for this item.
                        Icon.spriteName = equipmentSpriteName;
                    });
            }

            // The skill icon shows only when the item has skills; it uses the icon of the static
            // skill behind GetActivatableSkill.
            SkillIcon.gameObject.SetActive(playerEquipment.Skills.Count > 0);
            if (playerEquipment.Skills.Count > 0)
            {
                string skillSpriteName = playerEquipment.GetActivatableSkill().StaticSkill.Icon;
                spriteNeedsLoad = SkillIcon.spriteName != skillSpriteName ||
                                  SkillIcon.atlas == null;

                if (spriteNeedsLoad)
                {
                    AtlasLoader.Instance.LoadCachedAtlasForSprite(skillSpriteName,
                        (atlas, cached) =>
                        {
                            SkillIcon.atlas = atlas;
                            SkillIcon.spriteName = skillSpriteName;
                        });
                }
            }
        }
    }
}
