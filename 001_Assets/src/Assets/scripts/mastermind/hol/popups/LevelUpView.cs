/*
 * Popup for two kinds of level gain. The reward overload shows the new level, clears the reward
 * table and adds one label, built from a prefab loaded from Resources, for each positive increase
 * or reward. It then repositions the table. The player overload shows the VIP level and loads the
 * matching VIP icon into LevelUpSprite, leaving the reward table untouched.
 */
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.hol.gamedata.models.player;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups
{
    public class LevelUpView : PopupView
    {
        [SerializeField] public UILabel LevelLabel;
        [SerializeField] public Assets.scripts.mastermind.UI.MMAsyncSprite LevelUpSprite;
        [SerializeField] public UITable RewardTable;

        public void Populate(int level, int energyMaxIncrease, int staminaMaxIncrease, int spiritMaxIncrease, int energyReward, int staminaReward, int spiritReward)
        {
            this.LevelLabel.text = NumberFormatter.Format(level);

            // Clearing first stops rows from an earlier call from stacking up in the table.
            Assets.scripts.mastermind.hol.util.WidgetUtil.ClearChildren(this.RewardTable.gameObject);
            // Loaded from Resources on every call and used as the template for each reward row.
            var emptyLabelPrefab = UnityEngine.Resources.Load<UnityEngine.GameObject>("scenes/popups/LevelUpLabel");

            // Zero or negative values add no row. Rows keep a fixed order: max energy, max
            // stamina, max spirit, then energy, stamina and spirit rewards. With energyMaxIncrease
            // 5, spiritReward 10 and all others 0, the table has exactly two rows.
            if (energyMaxIncrease > 0)
            {
                var emptyLabel = NGUITools.AddChild(this.RewardTable.gameObject, emptyLabelPrefab);
                var label = emptyLabel.GetComponent<UILabel>();
                label.SetKey("LEVELUP_MAXENERGY", NumberFormatter.Format(energyMaxIncrease));
            }

            if (staminaMaxIncrease > 0)
            {
                var emptyLabel = NGUITools.AddChild(this.RewardTable.gameObject, emptyLabelPrefab);
                var label = emptyLabel.GetComponent<UILabel>();
                label.SetKey("LEVELUP_MAXSTAMINA", NumberFormatter.Format(staminaMaxIncrease));
            }

            if (spiritMaxIncrease > 0)
            {
                var emptyLabel = NGUITools.AddChild(this.RewardTable.gameObject, emptyLabelPrefab);
                var label = emptyLabel.GetComponent<UILabel>();
                label.SetKey("LEVELUP_MAXSPIRIT", NumberFormatter.Format(spiritMaxIncrease));
            }

            if (energyReward > 0)
            {
                var emptyLabel = NGUITools.AddChild(this.RewardTable.gameObject, emptyLabelPrefab);
                var label = emptyLabel.GetComponent<UILabel>();
                label.SetKey("LEVELUP_ENERGY", NumberFormatter.Format(energyReward));
            }

            if (staminaReward > 0)
            {
                var emptyLabel = NGUITools.AddChild(this.RewardTable.gameObject, emptyLabelPrefab);
                var label = emptyLabel.GetComponent<UILabel>();
                label.SetKey("LEVELUP_STAMINA", NumberFormatter.Format(staminaReward));
            }

            if (spiritReward > 0)
            {
                var emptyLabel = NGUITools.AddChild(this.RewardTable.gameObject, emptyLabelPrefab);
                var label = emptyLabel.GetComponent<UILabel>();
                label.SetKey("LEVELUP_SPIRIT", NumberFormatter.Format(spiritReward));
            }


            // Repositioned after all rows exist so the table lays them out together.
            this.RewardTable.Reposition();
        }

        /// <summary>
        /// Uses the player's VipLevel rather than the normal level and passes the Home icon size to
        /// the VIP icon loader.
        /// </summary>
        public void Populate(Player player)
        {
            this.LevelLabel.text = NumberFormatter.Format(player.VipLevel);
            Assets.scripts.mastermind.hol.vip.VipUtil.LoadVipIcon(LevelUpSprite, player, Assets.scripts.mastermind.hol.vip.VipIconSize.Home);
        }

    }
}
