/*
 * Fills one reward row from a reward display model: the category's localized name, then icons for
 * its currency and loot rewards. The rewards are scaled by the reward's percentage. Earlier icons
 * are destroyed before new ones are added, so a row that is populated again does not pile them up.
 */
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.common;
using strange.extensions.mediation.impl;
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.popups
{
    public class RaidbossRewardsPopupCellView : View, IGenericScrollViewCell
    {
        [SerializeField]
        public UILabel NameLabel;

        [SerializeField]
        public UITable RewardsTable;

        [SerializeField]
        public UIButton ClaimButton;

        [SerializeField]
        public GameObject RewardPrefab;

        internal IRaidBossRewardDisplayModel Model;

        public void Populate<T>(int index, T item) where T : IHolModel
        {
            Model = item as IRaidBossRewardDisplayModel;
            NameLabel.SetKey(Model.BattleCategory.DisplayName);
            // Reads BattleReward, which only claimable rows carry; the rewards popup passes only
            // claimable rows here.
            AddRewards(Model.BattleReward.RewardPercentage);
        }

        private void AddRewards(float rewardPercentage)
        {
            // Destroys the current child icons one at a time until the table has no children left.
            while (RewardsTable.transform.childCount > 0)
            {
                NGUITools.Destroy(RewardsTable.transform.GetChild(0));
            }
            
            RewardIconLabelView.AddCurrencyRewards(RewardsTable, RewardPrefab, Model.BattleCategory.CurrencyRewards, rewardPercentage);
            RewardIconLabelView.AddLootRewards(RewardsTable, RewardPrefab, Model.BattleCategory.LootCategoryGroupId, rewardPercentage);
            // Repositions after adding so the new icons are laid out in the table.
            RewardsTable.Reposition();
        }
    }
}
