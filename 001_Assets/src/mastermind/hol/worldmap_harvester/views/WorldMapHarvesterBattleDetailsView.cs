/*
 * Shows the battle details overlay for another player's harvester: the defending team power with a
 * difficulty style, and the rewards a win could take. Populate takes the harvester's first loot
 * entry as a chest and, if one exists, the first loot entry inside that chest item. It then builds
 * currency cells and a single loot cell scaled by the stealable share. Finally it positions the
 * overlay over the harvester's world location.
 */
using UnityEngine;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.gamedata.models.harvester;
using mastermind.core.util;
using mastermind.hol.gamedata;
using System.Linq;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.hol.worldmap_harvester.views
{
    public class WorldMapHarvesterBattleDetailsView : WorldMapOverlayView
    {
        [SerializeField] public GameObject RewardPrefab;
        [SerializeField] public UILabel PowerLabel;
        [SerializeField] public UITable RewardsTable;
        [SerializeField] public UIButton FightButton;

        /// <summary>
        /// Read by the mediator to build the battle game mode when the fight button is tapped.
        /// </summary>
        internal PlayerHarvesterBattleListItem PlayerHarvesterBattleListItem;
        /// <summary>
        /// First loot entry of the harvester's loot category group, or null when that category
        /// yields nothing.
        /// </summary>
        private IStaticLoot _chestInHarvester;
        /// <summary>
        /// First loot entry in the chest item's own loot category. It is reassigned only when a
        /// chest entry exists.
        /// </summary>
        private IStaticLoot _lootInChest;

        private IStaticWorldLocation _worldLocation;

        #region WorldMapOverlayView

        protected override MMVector3 MapPosition
        {
            // Depends on _worldLocation, which Populate assigns before calling PositionOverlay.
            // Reading it before any Populate dereferences a null location.
            get { return _worldLocation.Position; }
        }

        protected override Rect NodeBounds
        {
			get { return new Rect(0, 0, 56, 35); }
        }

        #endregion

        public void PopulateBattleListItem(PlayerHarvesterBattleListItem playerHarvesterBattleListItem, IStaticWorldLocation worldLocation)
        {
            PlayerHarvesterBattleListItem = playerHarvesterBattleListItem;
            var harvester = PlayerHarvesterBattleListItem.Harvester.StaticHarvester;
            _worldLocation = worldLocation;

            _chestInHarvester =
                StaticLootCategory.GetLootInCategory(harvester.LootCategoryGroupId).FirstOrDefault();

            if (_chestInHarvester != null)
            {
                // The chest entry's RewardId serves as the id of an item whose loot category lists
                // what the chest holds.
                var chest = StaticDataModel.Instance.Get<IStaticItem>(_chestInHarvester.RewardId);
                _lootInChest =
                StaticLootCategory.GetLootInCategory(chest.LootCategoryGroupId).FirstOrDefault();
            }

            // An UnclaimedForPvP harvester shows the share stealable at the current time. Any
            // other state shows the harvester's minimum stealable share.
            if (playerHarvesterBattleListItem.Harvester.State == HarvesterState.UnclaimedForPvP)
            {
                ShowRewards(harvester: harvester, stealablePercent: playerHarvesterBattleListItem.GetStealablePercent(MmDateTime.Now));
            }
            else
            {
                ShowRewards(harvester, harvester.MinStealablePercent);
            }

            PowerLabel.text = NumberFormatter.Format(PlayerHarvesterBattleListItem.TeamPower);
            // The style is chosen from the local player's power and the defending team power.
            PowerLabel.GetComponent<MMStyledComponent>().LabelStyle =
                HolLabelStyle.DifficultyLabelStyle(RemoteDataModel.Instance.GetPlayerPower(), PlayerHarvesterBattleListItem.TeamPower);

            // Runs last, after _worldLocation is set, so the position comes from the new location.
            PositionOverlay();
        }

        #region Rewards
        private void ShowRewards(IStaticHarvester harvester, float stealablePercent)
        {
            WidgetUtil.ClearChildren(RewardsTable.gameObject);
            ShowCurrencyRewards(harvester, RewardsTable.gameObject, stealablePercent);
            ShowLootRewards(_lootInChest, _chestInHarvester, RewardsTable.gameObject, stealablePercent);
            RewardsTable.Reposition();
        }
        
        private void ShowCurrencyRewards(IStaticHarvester harvester, GameObject parent, float percent)
        {
            if (harvester.CurrencyRewards != null)
            {
                foreach (StaticCurrencyRewardsRef currencyReward in harvester.CurrencyRewards)
                {
                    var rewardView = NGUITools.AddChild(parent, RewardPrefab).GetComponent<RewardIconLabelView>();
                    rewardView.Populate(currencyReward);
                    // Rounds down: a share of 0.25 of 10 gives 2.5, shown as 2. A small share of a
                    // small amount can therefore show 0.
                    var reward = Mathf.FloorToInt(percent * currencyReward.Amount);
                    rewardView.RewardLabel.text = NumberFormatter.Format(reward);
                }
            }
        }

        private void ShowLootRewards(IStaticLoot lootInChest, IStaticLoot chestInHarvester, GameObject parent, float percent = 1f)
        {
            // When both entries exist, the icon shows the chest's content, but the quantity still
            // comes from the chest entry. For example, a 0.3 share of a chest quantity of 5 gives
            // 1.5, shown as 1.
            if (lootInChest != null && chestInHarvester != null)
            {
                var rewardView = NGUITools.AddChild(parent, RewardPrefab).GetComponent<RewardIconLabelView>();
                rewardView.Populate(lootInChest);

                // Non-item loot keeps the label that Populate sets.
                if (lootInChest.Type == LootType.Item)
                {
                    var quantity = Mathf.FloorToInt(percent * chestInHarvester.Quantity);
                    rewardView.RewardLabel.text = chestInHarvester.Quantity > 0 ? NumberFormatter.Format(quantity) : string.Empty;
                }
            }
            else if (chestInHarvester != null)
            {
                var rewardView = NGUITools.AddChild(parent, RewardPrefab).GetComponent<RewardIconLabelView>();
                rewardView.Populate(chestInHarvester);

                if (chestInHarvester.Type == LootType.Item)
                {
                    var quantity = Mathf.FloorToInt(percent * chestInHarvester.Quantity);
                    rewardView.RewardLabel.text = chestInHarvester.Quantity > 0 ? NumberFormatter.Format(quantity) : string.Empty;
                }
            }
        }
        #endregion

    }
}
