/*
 * Shows one stat row of an equipment panel: a name label, a value label and a coloured difference
 * label. Populate fills all three for a numeric stat, while PopulateAffixStatus shows a plain
 * description with an optional localized message and hides the value label.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models.localization;
using UnityEngine;

namespace mastermind.hol.equipment
{
    public class EquipmentStatInfoView : MonoBehaviour
    {
        [UnityEngine.SerializeField]
        public UILabel StatLabel;
        [UnityEngine.SerializeField]
        public UILabel ValueLabel;
        [UnityEngine.SerializeField]
        public UILabel BonusStatLabel;
        
        public void Populate(string statName, float statValue, string colorCode, string statValueSuffix = "", float diffStatValue = 0, string diffValueSuffix = "")
        {
            // The stat name is shown only for values above double.Epsilon, so zero and negative
            // values hide it.
            StatLabel.gameObject.SetActive(statValue > double.Epsilon);
            StatLabel.SetKey("{0}:", statName);
            ValueLabel.text = string.Format("{0}{1}", statValue.Format(), LocalizationModel.Instance.Get(statValueSuffix));
           
            // A zero difference hides this label. Its text is colorCode, then a plus sign for
            // non-negative values, then the formatted number and a suffix, closed by [-].
            // diffValueSuffix overrides statValueSuffix, and unlike the value label, the suffix
            // here is used as given rather than localized.
            BonusStatLabel.gameObject.SetActive(Mathf.Abs(diffStatValue) > double.Epsilon);
            BonusStatLabel.text = string.Format("{0}{1}{2}{3}[-]", colorCode, diffStatValue >= 0 ? "+" : string.Empty, diffStatValue.Format(), string.IsNullOrEmpty(diffValueSuffix) ? statValueSuffix : diffValueSuffix);
        }

        public void PopulateAffixStatus(string description, float statValue, string message, string colorCode)
        {
            this.StatLabel.gameObject.SetActive(true);
            this.StatLabel.text = description;
            this.ValueLabel.gameObject.SetActive(false);
            // An empty or null message hides the bonus label instead of showing an empty coloured
            // string.
            if (!string.IsNullOrEmpty(message))
            {
                this.BonusStatLabel.gameObject.SetActive(true);
                this.BonusStatLabel.text = string.Format("{0}{1}[-]", colorCode, LocalizationModel.Instance.Get(message));
            }
            else
            {
                this.BonusStatLabel.gameObject.SetActive(false);
            }
        }
    }
}
