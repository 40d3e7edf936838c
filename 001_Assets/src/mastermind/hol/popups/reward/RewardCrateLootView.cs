/*
 * Shows one reward from a crate: its loot icon, rarity stars and a skill badge. PopulateEquipment
 * shows SkillSprite with the icon of the equipment's first activatable skill. PopulateItem shows
 * MaterialSkillSprite with the item's skill icon. Sprites are cleared before each asynchronous
 * atlas load, so a reused view does not keep showing the previous reward while the new icon loads.
 */
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.loot;
using UnityEngine;

namespace mastermind.hol.popups.reward
{
    public class RewardCrateLootView : MonoBehaviour
    {

        [SerializeField]
        public UILabel LootQuantityLabel;

        [SerializeField]
        public UITable RarityTable;

        [SerializeField]
        public UISprite MaterialSkillSprite;

        [SerializeField]
        public UISprite LootSprite;

        [SerializeField]
        public UISprite SkillSprite;

        [SerializeField]
        public UIButton LootButton;

        /// <summary>
        /// Holds the most recently requested loot icon, so atlas callbacks from earlier requests
        /// can be recognised and ignored.
        /// </summary>
        private string _currentLootIcon;

        public void PopulateEquipment(IStaticEquipment rewardStaticEquipment)
        {
            SetLootIcon(rewardStaticEquipment.Icon);
            PopulateStars(rewardStaticEquipment.Rarity);

            MaterialSkillSprite.gameObject.SetActive(false);
            SkillSprite.atlas = null;
            SkillSprite.spriteName = null;

            // If skills exist but none is activatable, the sprite stays cleared and its active
            // state is not changed.
            if (rewardStaticEquipment.Skills != null && rewardStaticEquipment.Skills.Count > 0)
            {
                for (int i = 0; i < rewardStaticEquipment.Skills.Count; i++)
                {
                    IStaticSkill skill = rewardStaticEquipment.Skills[i].StaticSkill;
                    if (skill.IsActivatable)
                    {
                        SkillSprite.gameObject.SetActive(true);
                        AtlasLoader.Instance.LoadAtlasForSprite(skill.Icon, atlas =>
                        {
                            SkillSprite.atlas = atlas;
                            SkillSprite.spriteName = skill.Icon;
                        });
                        // Stops at the first activatable skill, so at most one skill icon is
                        // requested.
                        break;
                    }
                }
            }
            else
            {
                SkillSprite.gameObject.SetActive(false);
            }
        }

        public void PopulateItem(IStaticItem rewardStaticItem)
        {
            SetLootIcon(rewardStaticItem.DisplayIcon);
            PopulateStars(rewardStaticItem.Rarity);

            // Items show only the material skill badge; the equipment skill badge is hidden.
            SkillSprite.gameObject.SetActive(false);

            MaterialSkillSprite.atlas = null;
            MaterialSkillSprite.spriteName = null;
            MaterialSkillSprite.gameObject.SetActive(true);
            IStaticSkill skill = rewardStaticItem.StaticSkill;
            if (skill != null)
            {
                AtlasLoader.Instance.LoadAtlasForSprite(skill.Icon, atlas =>
                {
                    // A null atlas leaves the badge blank, since it was already cleared above.
                    if (atlas != null)
                    {
                        MaterialSkillSprite.atlas = atlas;
                        MaterialSkillSprite.spriteName = skill.Icon;
                    }
                });
            }
        }

        private void SetLootIcon(string displayIcon)
        {
            LootSprite.atlas = null;
            LootSprite.spriteName = null;
            _currentLootIcon = displayIcon;
            AtlasLoader.Instance.LoadAtlasForSprite(displayIcon, atlas =>
            {
                // Populating with icon A and then B before A's atlas loads makes A's callback see
                // a mismatch, so the stale icon is dropped.
                if (_currentLootIcon == displayIcon)
                {
                    LootSprite.atlas = atlas;
                    LootSprite.spriteName = displayIcon;
                }
            });
        }

        private void PopulateStars(IStaticRarity rarity)
        {
            // The rarity id is used as the star count; id 3 with five children shows the first
            // three stars, and a null rarity hides them all.
            var stars = rarity == null ? 0 : rarity.Id;
            int i = 0;
            foreach (Transform c in RarityTable.transform)
            {
                c.gameObject.SetActive(i < stars);
                i++;
            }
            // The table is repositioned after toggling, so the visible stars are laid out again.
            RarityTable.Reposition();
        }
    }
}
