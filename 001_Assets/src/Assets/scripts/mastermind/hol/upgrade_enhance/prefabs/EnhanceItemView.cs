/*
 * Shows one equipment slot, either filled with the equipment's icon and first skill icon or empty
 * with a plus marker. A click dispatches the slot and its equipment, which can be null for an
 * empty slot. Both icons load through AtlasLoader callbacks, so the sprites may appear after
 * SetPlayerEquipment returns.
 */
using strange.extensions.mediation.impl;

using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;

using UnityEngine;

using strange.extensions.signal.impl;

using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.upgrade_enhance.prefabs
{
    public class EnhanceItemView : View
    {
        [SerializeField] public UISprite Icon;
        [SerializeField] public UISprite SkillIcon;
        [SerializeField] public GameObject PlusView;

        public PlayerEquipment PlayerEquipment;

        internal Signal<EnhanceItemView, PlayerEquipment> EnhanceSlotSelectedSignal = new Signal<EnhanceItemView, PlayerEquipment>();

        public void OnEnhanceItemClicked()
        {
            EnhanceSlotSelectedSignal.Dispatch(this, PlayerEquipment);
        }

        /// <summary>
        /// Stores the equipment first so a later click sends it. With equipment, the plus marker is
        /// hidden when present and both icons are shown. Null shows the plus marker and hides both
        /// icons.
        /// </summary>
        public void SetPlayerEquipment(PlayerEquipment playerEquipment)
        {
            PlayerEquipment = playerEquipment;

            if (playerEquipment != null)
            {
                if (PlusView != null)
                {
                    PlusView.SetActive(false);
                }

                AtlasLoader.Instance.LoadAtlasForSprite(playerEquipment.StaticEquipment.Icon, (atlas) =>
                {
                    Icon.atlas = atlas;
                    Icon.spriteName = playerEquipment.StaticEquipment.Icon;
                });

                Icon.gameObject.SetActive(true);

                // Only the first skill's icon is shown; Skills must hold at least one entry or the
                // indexing throws.
                string skillIcon = playerEquipment.StaticEquipment.Skills[0].StaticSkill.Icon;
                AtlasLoader.Instance.LoadAtlasForSprite(skillIcon, (atlas) =>
                {
                    SkillIcon.atlas = atlas;
                    SkillIcon.spriteName = skillIcon;
                });
                SkillIcon.gameObject.SetActive(true);
            }
            else
            {
                PlusView.SetActive(true);
                Icon.gameObject.SetActive(false);
                SkillIcon.gameObject.SetActive(false);
            }
        }
    }
}
