/*
 * Fills one harvester steal report row from a PlayerPvpReport. It sets the win or loss text and
 * colour, the attacker's name and power, the elapsed time, revenge button visibility and a "new"
 * marker. When a share of the harvester was stolen, it also shows a table of reward icons scaled
 * by that share. Populate stores the report for the mediator's buttons. It then rebuilds the
 * reward cells by clearing the table, adding currency cells followed by loot cells, and
 * repositioning it.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.gamedata.util;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.worldmap_harvester.views
{
    public class HarvesterStealReportCellView : View
    {
        [SerializeField] public GameObject RewardPrefab;
        [SerializeField] public UIButton PlayerInfoButton;
        [SerializeField] public UILabel WinLabel;
        [SerializeField] public UILabel AttackerNameLabel;
        [SerializeField] public UILabel AttackerTeamPowerLabel;
        [SerializeField] public GameObject StolenContainer;
        [SerializeField] public UITable RewardsTable;
        [SerializeField] public UILabel TimestampLabel;
        [SerializeField] public UIButton RevengeButton;
        [SerializeField] public GameObject NewLabel;

        /// <summary>
        /// Read by the mediator's button handlers and replaced on every Populate call.
        /// </summary>
        internal PlayerPvpReport PlayerPvpReport;
        /// <summary>
        /// Loot list of the harvester's loot category group. Populate assigns it just before
        /// ShowStolenRewards reads it, so it is only refreshed when something was stolen.
        /// </summary>
        private List<IStaticLoot> _lootInCategory;

        #region Mono

        private void OnEnable()
        {
            // Recomputes the reward layout each time the cell is enabled, in addition to the
            // reposition done after rebuilding rewards.
            RewardsTable.Reposition();
        }

        #endregion

        public void Populate(PlayerPvpReport playerHarvesterStealReport, MmDateTime lastSeenTime)
        {
            PlayerPvpReport = playerHarvesterStealReport;

            WinLabel.SetKey(playerHarvesterStealReport.Won ? "HARVESTER_PVP_WIN" : "HARVESTER_PVP_LOSS");
            WinLabel.GetComponent<MMStyledComponent>().LabelStyle =
                playerHarvesterStealReport.Won ? "harvester_steal_label_green" : "harvester_steal_label_red";

            // Turns off NGUI markup parsing so the attacker's display name is shown as literal
            // text instead of being read as colour or formatting tags.
            AttackerNameLabel.supportEncoding = false;
            AttackerNameLabel.text = playerHarvesterStealReport.DisplayAttackerName;

			AttackerTeamPowerLabel.text = NumberFormatter.Format(playerHarvesterStealReport.AttackerTeamPower);
			// The style is picked from the local player's power and the attacker's team power.
			AttackerTeamPowerLabel.GetComponent<MMStyledComponent>().LabelStyle =
                HolLabelStyle.DifficultyLabelStyle(RemoteDataModel.Instance.GetPlayerPower(),
                    playerHarvesterStealReport.AttackerTeamPower);

            // The raw TimeCreated is wrapped in MmDateTime so the formatter can express it
            // relative to now.
            TimestampLabel.text = DateTimeFormatter.TimeAgo(new MmDateTime(playerHarvesterStealReport.TimeCreated));

            // The revenge button disappears once the report is marked revenged.
            RevengeButton.gameObject.SetActive(!playerHarvesterStealReport.Revenged);

            // The container is visible only for a stolen share above zero, the same condition that
            // builds its reward cells below.
            StolenContainer.SetActive(playerHarvesterStealReport.GetPercentageStolen() > 0);

            if (playerHarvesterStealReport.GetPercentageStolen() > 0)
            {
                _lootInCategory =
                StaticLootCategory.GetLootInCategory(
                    playerHarvesterStealReport.GetStaticHarvester().LootCategoryGroupId);
                ShowStolenRewards(playerHarvesterStealReport.GetStaticHarvester(),
                    playerHarvesterStealReport.GetPercentageStolen());
            }

            // A null lastSeenTime never shows the marker. Otherwise the report counts as new only
            // if it was created strictly after the last seen time, so an equal timestamp is not
            // new.
            NewLabel.SetActive(lastSeenTime != null && playerHarvesterStealReport.TimeCreated > lastSeenTime.DateTime);
        }

        #region Rewards
        private void ShowStolenRewards(IStaticHarvester harvester, float percentStolen)
        {
            // The table is emptied first, so repeated Populate calls do not stack cells.
            WidgetUtil.ClearChildren(RewardsTable.gameObject);
            ShowCurrencyRewards(harvester, percentStolen);
            ShowLootRewards(_lootInCategory, percentStolen);
            RewardsTable.Reposition();
        }

        private void ShowCurrencyRewards(IStaticHarvester harvester, float percent = 1f)
        {
            if (harvester.CurrencyRewards != null)
            {
                foreach (StaticCurrencyRewardsRef currencyReward in harvester.CurrencyRewards)
                {
                    var rewardView = NGUITools.AddChild(RewardsTable.gameObject, RewardPrefab).GetComponent<RewardIconLabelView>();
                    rewardView.Populate(currencyReward);
                    // Rounds up: a share of 0.25 of 10 gives 2.5, shown as 3. Any positive share
                    // of a positive amount shows at least 1.
                    var reward = Mathf.CeilToInt(percent * currencyReward.Amount);
                    rewardView.RewardLabel.text = NumberFormatter.Format(reward);
                }
            }
        }

        private void ShowLootRewards(IEnumerable<IStaticLoot> lootInCategory, float percent = 1f)
        {
            // Only UnitGroup and Item loot produce cells, and other loot types are skipped.
            foreach (var loot in lootInCategory)
            {
                if (loot.Type == LootType.UnitGroup)
                {
                    var rewardView = NGUITools.AddChild(RewardsTable.gameObject, RewardPrefab).GetComponent<RewardIconLabelView>();
                    // Unit group cells keep the label that Populate sets, with no scaling by the
                    // stolen share.
                    rewardView.Populate(loot);
                }
                else if (loot.Type == LootType.Item)
                {
                    var rewardView = NGUITools.AddChild(RewardsTable.gameObject, RewardPrefab).GetComponent<RewardIconLabelView>();
                    rewardView.Populate(loot);

                    var quantity = Mathf.CeilToInt(percent * loot.Quantity);
                    // Uses the same upward rounding as currency. A quantity of zero or less leaves
                    // the label blank.
                    rewardView.RewardLabel.text = loot.Quantity > 0 ? NumberFormatter.Format(quantity) : string.Empty;
                }
            }
        }
        #endregion
    }
}
