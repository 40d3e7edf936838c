/*
 * Shows the details overlay for one player harvester on the world map. It resolves the harvester's
 * chest loot and the first loot inside that chest. When the harvester is available, it shows the
 * duration and the full reward list. When it is active, it shows partial rewards split into a
 * mined part and a stolen part. PopulatePlayerHarvester must run first, because it caches the
 * chest, the inner loot, the duration in seconds and the location that the reward methods and the
 * MapPosition and NodeBounds overrides read. Each reward table is cleared, refilled with
 * RewardPrefab instances and then repositioned.
 */
using System.Linq;
using Assets.scripts.mastermind.hol.common.view;
using Assets.Plugins.mastermind.core.util;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.core.util;
using mastermind.gamedata.models.harvester;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.loot;
using UnityEngine;

namespace mastermind.hol.worldmap_harvester.views
{
    public class WorldMapHarvesterDetailsView : WorldMapOverlayView
    {
        [SerializeField] public GameObject RewardPrefab;
        [SerializeField] public GameObject AvailableContainer;
        [SerializeField] public UILabel DurationLabel;
        [SerializeField] public UITable RewardsTable;
        [SerializeField] public UIButton StartMiningButton;
        [SerializeField] public GameObject ActiveContainer;
        [SerializeField] public UITable MinedTable;
        [SerializeField] public UITable StolenTable;

        /// <summary>
        /// Null until PopulatePlayerHarvester runs. NodeBounds checks for that case.
        /// </summary>
        internal PlayerHarvester PlayerHarvester;
        /// <summary>
        /// First loot entry of the harvester's loot category group, or null when the group yields
        /// nothing.
        /// </summary>
        private IStaticLoot _chestInHarvester;
        /// <summary>
        /// First loot entry of the chest item's own category. It is only looked up when a chest was
        /// found.
        /// </summary>
        private IStaticLoot _lootInChest;
        private float _harvestDurationSeconds;
        private IStaticWorldLocation _worldLocation;

        public void PopulatePlayerHarvester(PlayerHarvester playerHarvester, IStaticWorldLocation worldLocation)
        {
            PlayerHarvester = playerHarvester;

            _chestInHarvester = StaticLootCategory.GetLootInCategory(
                PlayerHarvester.StaticHarvester.LootCategoryGroupId,
                null,
                null).FirstOrDefault();

            if (_chestInHarvester != null)
            {
                // The chest's RewardId names a static item, and that item's own loot category
                // holds what is inside the chest.
                var chest = StaticDataModel.Instance.Get<IStaticItem>(_chestInHarvester.RewardId);
                _lootInChest = StaticLootCategory.GetLootInCategory(
                    chest.LootCategoryGroupId,
                    null,
                    null).FirstOrDefault();
            }

            // Converts hours to seconds, for example 2.5 hours becomes 9000 seconds.
            // UpdateActiveState uses this value as the denominator of progress.
            _harvestDurationSeconds = (PlayerHarvester.StaticHarvester.HarvestDurationHours * 60f * 60f);

            _worldLocation = worldLocation;

            // Any state other than AVAILABLE or ACTIVE hides both containers.
            AvailableContainer.SetActive(PlayerHarvester.State == HarvesterState.AVAILABLE);
            ActiveContainer.SetActive(PlayerHarvester.State == HarvesterState.ACTIVE);

            var widget = GetComponent<UIWidget>();
            // Active harvesters get a 100-high widget. Every other state gets 200.
            widget.height = PlayerHarvester.State == HarvesterState.ACTIVE ? 100 : 200;

            switch (PlayerHarvester.State)
            {
                case HarvesterState.AVAILABLE:
                    // Strictly more than one hour shows hours. Otherwise it shows rounded minutes:
                    // 0.75 hours shows 45, and exactly 1 hour shows 60 minutes.
                    if (PlayerHarvester.StaticHarvester.HarvestDurationHours > 1f)
                    {
                        DurationLabel.SetKey("HOURS_LABEL", NumberFormatter.Format(PlayerHarvester.StaticHarvester.HarvestDurationHours));
                    }
                    else
                    {
                        var minutes = Mathf.RoundToInt(PlayerHarvester.StaticHarvester.HarvestDurationHours * 60f);
                        DurationLabel.SetKey("MINUTES_LABEL", NumberFormatter.Format(minutes));
                    }
                    ShowRewards(PlayerHarvester.StaticHarvester);
                    break;
                case HarvesterState.ACTIVE:
                    UpdateActiveState();
                    break;
            }

            // Runs after the state and location are stored, which the MapPosition and NodeBounds
            // overrides return.
            PositionOverlay();
        }

        private void ShowRewards(IStaticHarvester harvester)
        {
            WidgetUtil.ClearChildren(RewardsTable.gameObject);

            ShowCurrencyRewards(harvester, RewardsTable.gameObject);

            ShowLootRewards(_lootInChest, _chestInHarvester, RewardsTable.gameObject);

            RewardsTable.Reposition();
        }

        /// <summary>
        /// Each currency amount is scaled by percent and then rounded down or up. For example,
        /// 0.333 of 100 gives 33 when floored and 34 when ceiled. A null CurrencyRewards list adds
        /// no rows.
        /// </summary>
        private void ShowCurrencyRewards(IStaticHarvester harvester, GameObject parent, float percent = 1.0f, bool floor = true)
        {
            if (harvester.CurrencyRewards != null)
            {
                foreach (var reward in harvester.CurrencyRewards)
                {
                    var rewardView = NGUITools.AddChild(parent, RewardPrefab).GetComponent<RewardIconLabelView>();
                    rewardView.Populate(reward);
                    var amount = floor ? Mathf.FloorToInt(percent * reward.Amount) : Mathf.CeilToInt(percent * reward.Amount);
                    rewardView.RewardLabel.text = NumberFormatter.Format(amount);
                }
            }
        }

        /// <summary>
        /// Adds at most one row. When both loots are known, it shows the inner loot; otherwise it
        /// shows the chest itself. The quantity label is set only for ITEM loot and always comes
        /// from the chest's Quantity. A quantity of zero or less leaves the label empty.
        /// </summary>
        private void ShowLootRewards(IStaticLoot lootInChest, IStaticLoot chestInHarvester, GameObject parent, float percent = 1.0f, bool floor = true)
        {
            if (lootInChest != null && chestInHarvester != null)
            {
                var rewardView = NGUITools.AddChild(parent, RewardPrefab).GetComponent<RewardIconLabelView>();
                rewardView.Populate(lootInChest);

                if (lootInChest.Type == LootType.ITEM)
                {
                    var amount = floor ? Mathf.FloorToInt(percent * chestInHarvester.Quantity) : Mathf.CeilToInt(percent * chestInHarvester.Quantity);
                    rewardView.RewardLabel.text = chestInHarvester.Quantity > 0 ? NumberFormatter.Format(amount) : string.Empty;
                }
            }
            else if (chestInHarvester != null)
            {
                var rewardView = NGUITools.AddChild(parent, RewardPrefab).GetComponent<RewardIconLabelView>();
                rewardView.Populate(chestInHarvester);

                if (chestInHarvester.Type == LootType.ITEM)
                {
                    var amount = floor ? Mathf.FloorToInt(percent * chestInHarvester.Quantity) : Mathf.CeilToInt(percent * chestInHarvester.Quantity);
                    rewardView.RewardLabel.text = chestInHarvester.Quantity > 0 ? NumberFormatter.Format(amount) : string.Empty;
                }
            }
        }

        private void UpdateActiveState()
        {
            // This value is the time remaining, not the time elapsed.
            var timeElapsedTimeSpan = PlayerHarvester.GetTimeRemaining(MmDateTime.Now);

            // Progress is (duration − remaining) / duration. For example, 3600 seconds with 900
            // remaining gives 0.75.
            var percentComplete = (float)(_harvestDurationSeconds - timeElapsedTimeSpan.TotalSeconds) / _harvestDurationSeconds;

            ShowProgressRewards(PlayerHarvester.StaticHarvester, percentComplete, PlayerHarvester.StolenPercentage);
        }

        /// <summary>
        /// The mined table uses complete minus stolen, rounded down; the stolen table uses the
        /// stolen share, rounded up. For example, an amount of 33 with complete 0.75 and stolen 0.2
        /// gives 18 mined (18.15) and 7 stolen (6.6).
        /// </summary>
        private void ShowProgressRewards(IStaticHarvester harvester, float percentComplete, float percentStolen)
        {
            WidgetUtil.ClearChildren(MinedTable.gameObject);

            ShowCurrencyRewards(harvester, MinedTable.gameObject, percentComplete - percentStolen);

            ShowLootRewards(_lootInChest, _chestInHarvester, MinedTable.gameObject, percentComplete - percentStolen);

            MinedTable.Reposition();

            WidgetUtil.ClearChildren(StolenTable.gameObject);

            ShowCurrencyRewards(harvester, StolenTable.gameObject, percentStolen, floor: false);

            ShowLootRewards(_lootInChest, _chestInHarvester, StolenTable.gameObject, percentStolen, floor: false);

            StolenTable.Reposition();
        }

        protected override MMVector3 MapPosition
        {
            get { return _worldLocation.Position; }
        }

        protected override Rect NodeBounds
        {
            get 
            {
                // Bounds grow from 25 to 85 high only when a populated harvester is ACTIVE.
                var rect = new Rect(0f, 0f, 56f, 25f);

                if (PlayerHarvester != null && PlayerHarvester.State == HarvesterState.ACTIVE)
                {
                    rect = new Rect(0f, 0f, 56f, 85f);
                }

                return rect;
            }
        }
    }
}
