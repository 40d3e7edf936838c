/*
 * Shows one piece of equipment on the enhance panel: its name, icon, skill icon, power and
 * progress toward the next level. SetPlayerEquipment fills everything, passing the same power
 * twice so that the enhanced-power label starts hidden; UpdatePower and UpdateXp can also be
 * called on their own. Icons arrive through AtlasLoader callbacks, so sprites change only after
 * their atlas has loaded.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.common.view;
using mastermind.core.util;
using mastermind.hol.gamedata.models.equipment;
using UnityEngine;

namespace mastermind.hol.upgrade_enhance
{
    public class UpgradeEnhanceEquipmentView : MonoBehaviour
    {
        #region Properties
        [SerializeField]
        public UISprite EquipmentSprite;

        [SerializeField]
        public UISprite SkillIcon;

        [SerializeField]
        public UILabel EquipmentLabel;

        [SerializeField]
        public UITable PowerTable;

        [SerializeField]
        public UILabel PowerLabel;

        [SerializeField]
        public UILabel EnhancedPowerLabel;

        [SerializeField]
        public HolProgressBar XpBar;

        [SerializeField]
        public UILabel XpLabel;

        [SerializeField]
        public UILabel LevelLabel;

        [SerializeField]
        public UIButton InfoButton;
        #endregion

        public void SetPlayerEquipment(PlayerEquipment playerEquipment)
        {
            EquipmentLabel.SetKey(playerEquipment.StaticEquipment.DisplayName);

            UpdateXp(playerEquipment);

            UpdatePower(playerEquipment.PowerScore, playerEquipment.PowerScore);

            AtlasLoader.Instance.LoadAtlasForSprite(playerEquipment.StaticEquipment.Icon, atlas =>
            {
                EquipmentSprite.atlas = atlas;
                EquipmentSprite.spriteName = playerEquipment.StaticEquipment.Icon;
            });

            if (playerEquipment.Skills.Count > 0)
            {
                var skillIcon = playerEquipment.GetActivatableSkill().StaticSkill.Icon;

                AtlasLoader.Instance.LoadAtlasForSprite(skillIcon, atlas =>
                {
                    // The skill icon is activated inside the callback, so it keeps its previous
                    // state until its atlas has loaded.
                    SkillIcon.gameObject.SetActive(true);
                    SkillIcon.atlas = atlas;
                    SkillIcon.spriteName = skillIcon;
                });
            }
            else
            {
                SkillIcon.gameObject.SetActive(false);
            }
        }

        public void UpdatePower(float newPower, float oldPower)
        {
            PowerLabel.text = NumberFormatter.Format(oldPower);
            EnhancedPowerLabel.text = NumberFormatter.Format(newPower);
            // The enhanced value is shown only when it exceeds the old one by more than
            // float.Epsilon; an equal or lower value hides it, and the table is then repositioned
            // around whichever labels are active.
            EnhancedPowerLabel.gameObject.SetActive(newPower - oldPower > float.Epsilon);
            PowerTable.Reposition();
        }

        public void UpdateXp(PlayerEquipment playerEquipment)
        {
            LevelLabel.SetKey("ENHANCE_LEVEL_LABEL", NumberFormatter.Format((long)playerEquipment.Level), NumberFormatter.Format((long)playerEquipment.StaticEquipment.MaxLevel));

            float xpPercent = 1.0f;

            // Below max level, the bar shows progress within the current level. With thresholds of
            // 100 for the current level and 250 for the next and 160 xp, the label reads 60 / 150
            // and the bar is at 0.4; a negative result is clamped to 0 by the Max call. At or
            // above max level, the bar stays full and the label shows the max-level key.
            if (playerEquipment.Level < playerEquipment.StaticEquipment.MaxLevel)
            {
                int xpThresholdForLevel = gamedata.models.equipment.StaticEquipmentLevel.GetXpByLevel(playerEquipment.StaticEquipment.XpCurve, playerEquipment.Level);

                int adjustedEquipmentXp = playerEquipment.Xp - xpThresholdForLevel;
                int adjustedNextLevelThreshold = gamedata.models.equipment.StaticEquipmentLevel.GetXpByLevel(playerEquipment.StaticEquipment.XpCurve, playerEquipment.Level + 1) - xpThresholdForLevel;

                xpPercent = Mathf.Max(0, (float)adjustedEquipmentXp / (float)adjustedNextLevelThreshold);
                XpLabel.text = string.Format("{0} / {1}", NumberFormatter.Format((long)adjustedEquipmentXp), NumberFormatter.Format((long)adjustedNextLevelThreshold));
            }
            else
            {
                XpLabel.SetKey("ENHANCE_MAX_LEVEL_LABEL");
            }

            XpBar.SetPercent(xpPercent, false);
        }
    }
}
