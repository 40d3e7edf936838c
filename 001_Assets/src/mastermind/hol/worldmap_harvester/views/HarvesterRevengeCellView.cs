/*
 * Cell view for a harvester battle entry that lists what can be stolen from it. Populate stores
 * the entry, loads the loot of the harvester's loot category group, and rebuilds the rewards
 * table. The table gets one child per currency reward and one per equipment or item loot. Currency
 * and item amounts are scaled by the stealable percent at the current time and rounded down.
 * Tapping an equipment or item reward raises the matching signal. The revenge flag decides which
 * of the two ids the cell reports.
 */
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.util;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.loot;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using UnityEngine;

namespace mastermind.hol.worldmap_harvester.views
{
    public class HarvesterRevengeCellView : View
    {
        [SerializeField] public GameObject RewardPrefab;

        [SerializeField] public UILabel HarvesterLabel;
        [SerializeField] public UITable RewardsTable;
        [SerializeField] public UIButton FightButton;

        /// <summary>
        /// Set by Populate and read by the id getters, so the getters throw if Populate has not
        /// run.
        /// </summary>
        private PlayerHarvesterBattleListItem _playerHarvesterBattleListItem;
        private bool _isRevengeHarvester;
        private List<IStaticLoot> _lootInCategory;

        /// <summary>
        /// Raised with the loot or item behind a tapped reward icon; equipment sends the loot,
        /// items send the looked-up static item.
        /// </summary>
        internal Signal<IStaticLoot> EquipmentRewardTapped = new Signal<IStaticLoot>();
        internal Signal<IStaticItem> ItemRewardTapped = new Signal<IStaticItem>();

        /// <summary>
        /// Sets the revenge flag before filling the cell, so the id getters report the entry under
        /// the revenge id.
        /// </summary>
        public void PopulateRevengeHarvester(PlayerHarvesterBattleListItem revengeHarvesterBattleListItem)
        {
            _isRevengeHarvester = true;
            Populate(revengeHarvesterBattleListItem);
        }

        public void Populate(PlayerHarvesterBattleListItem playerHarvesterBattleListItem)
        {
            _playerHarvesterBattleListItem = playerHarvesterBattleListItem;
            IStaticHarvester harvester = playerHarvesterBattleListItem.Harvester.StaticHarvester;
            // Loot is fetched from the harvester's loot category group and kept for
            // ShowStealableAmount.
            _lootInCategory = StaticLootCategory.GetLootInCategory(harvester.LootCategoryGroupId);
            
            // The stealable percent is taken once, at the current time, so the amounts stay fixed
            // while the cell is shown.
            ShowStealableAmount(harvester, playerHarvesterBattleListItem.GetStealablePercent(core.util.MmDateTime.Now));

            HarvesterLabel.SetKey(harvester.DisplayName);
        }

        private void ShowStealableAmount(IStaticHarvester harvester, float percentComplete)
        {
            // Clearing first keeps rewards from an earlier Populate from piling up; Reposition at
            // the end lays out the new children.
            WidgetUtil.ClearChildren(RewardsTable.gameObject);

            ShowCurrencyRewards(harvester, percentComplete);
            ShowLootRewards(_lootInCategory, percentComplete);
            
            RewardsTable.Reposition();
        }

        /// <summary>
        /// The default percent of 1.0 shows full amounts; a null reward list adds no currency
        /// cells.
        /// </summary>
        private void ShowCurrencyRewards(IStaticHarvester harvester, float percent = 1.0f)
        {
            if (harvester.CurrencyRewards != null)
            {
                foreach (StaticCurrencyRewardsRef currencyRefInfo in harvester.CurrencyRewards)
                {
                    RewardIconLabelView currencyRewardView = NGUITools.AddChild(RewardsTable.gameObject, RewardPrefab).GetComponent<RewardIconLabelView>();
                    // Populated at full scale, then the label is overwritten with the scaled
                    // amount.
                    currencyRewardView.Populate(currencyRefInfo, 1.0f);

                    // Rounded down: for example, percent 0.5 and amount 101 give 50.5, shown as
                    // 50.
                    int amountToDisplay = Mathf.FloorToInt(percent * currencyRefInfo.Amount);
                    currencyRewardView.RewardLabel.text = core.util.NumberFormatter.Format(amountToDisplay);
                }
            }
        }

        private void ShowLootRewards(IEnumerable<IStaticLoot> lootInCategory, float percent = 1.0f)
        {
            // Loot types other than Equipment and Item add no cell; equipment keeps the label set
            // by Populate.
            foreach (IStaticLoot staticLoot in lootInCategory)
            {
                switch (staticLoot.Type)
                {
                    case LootType.Equipment:
                        // The lambda captures this local, so each button dispatches its own loot.
                        IStaticLoot thisLoot = staticLoot;
                        RewardIconLabelView itemIconLabelView = NGUITools.AddChild(RewardsTable.gameObject, RewardPrefab).GetComponent<RewardIconLabelView>();
                        itemIconLabelView.Populate(staticLoot, 1.0f);
                        // EventDelegate.Set replaces any handlers already on the button instead of
                        // adding one.
                        EventDelegate.Set(itemIconLabelView.RewardButton.onClick, () =>
                        {
                            EquipmentRewardTapped.Dispatch(thisLoot);
                        });
                        break;
                    case LootType.Item:
                        // The static item is looked up once while building, and the tap dispatches
                        // that same object.
                        IStaticItem item = StaticDataModel.Instance.Get<IStaticItem>(staticLoot.RewardId);
                        RewardIconLabelView itemView = NGUITools.AddChild(RewardsTable.gameObject, RewardPrefab).GetComponent<RewardIconLabelView>();
                        itemView.Populate(staticLoot, 1.0f);
                        // Same flooring as the currency amounts, applied to the loot quantity.
                        var amountToDisplay = Mathf.FloorToInt(percent * staticLoot.Quantity);
                        // A quantity of 0 or less leaves the label empty rather than showing 0.
                        itemView.RewardLabel.text = staticLoot.Quantity > 0 ? core.util.NumberFormatter.Format(amountToDisplay) : string.Empty;
                        EventDelegate.Set(itemView.RewardButton.onClick, () =>
                        {
                            ItemRewardTapped.Dispatch(item);
                        });
                        break;
                }
            }
        }

        public int GetHarvesterUniqueId()
        {
            // A revenge entry reports 0 here and its unique id from GetRevengeUniqueId, and a
            // normal entry does the reverse, so at most one of the two ids is non-zero.
            return !_isRevengeHarvester ? _playerHarvesterBattleListItem.UniqueId : 0;
        }

        public int GetRevengeUniqueId()
        {
            return _isRevengeHarvester ? _playerHarvesterBattleListItem.UniqueId : 0;
        }

    }
}
