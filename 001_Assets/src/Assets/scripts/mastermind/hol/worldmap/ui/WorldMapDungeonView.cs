/*
 * Fills a world-map overlay for one dungeon chosen from a group of difficulty variants, and keeps
 * its cooldown display current every frame. PopulateDungeonGroup is the entry point. It stores the
 * group, the selected dungeon and the location, then fills in difficulty, event text, cost,
 * recommended power and rewards, sets the Enter buttons and sizes the widget. Player VIP level,
 * power and per-group cooldown info come from the RemoteDataModel singleton, and dungeon data
 * comes from static models. Update then swaps the cooldown and attempts containers as the cooldown
 * state changes, and refreshes the buttons only when that visibility flips.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.loot;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap.ui
{
    public class WorldMapDungeonView : WorldMapOverlayView
    {
        public const string Prefab = "scenes/worldmap/WorldMapDungeonView";

        [SerializeField]
        public UIButton EnterDungeonButton;

        [SerializeField]
        public UIWidget CostContainer;

        [SerializeField]
        public GameObject EnergyCostContainer;

        [SerializeField]
        public UISprite EnergyIcon;

        [SerializeField]
        public UILabel EnergyCostLabel;

        [SerializeField]
        public GameObject AttemptsContainer;
        
        [SerializeField]
        public UILabel AttemptsLabel;

        [SerializeField]
        public GameObject CooldownContainer;

        [SerializeField]
        public UILabel CooldownLabel;

        [SerializeField]
        public GameObject DifficultyContainer;

        [SerializeField]
        public UILabel DifficultyLabel;

        [SerializeField]
        public UIButton DifficultyRightButton;

        [SerializeField]
        public UIButton DifficultyLeftButton;

        [SerializeField]
        public UILabel RecommendedDifficultyLabel;

        [SerializeField]
        public UIToggle AutoCompleteToggle;

        [SerializeField]
        public UILabel RewardLabel;

        [SerializeField]
        public UITable RewardsTable;

        [SerializeField]
        public UILabel EventDescriptionLabel;

        [SerializeField]
        public GameObject LootMultiplierContainer;

        [SerializeField]
        public UINumericStepper LootMultiplierStepper;

        [SerializeField]
        public UIButton EnterDungeonHardCurrencyButton;

        [SerializeField]
        public UILabel EnterDungeonHardCurrencyCostLabel;

        [SerializeField]
        public UIButton FinishCooldownHardCurrencyButton;

        [SerializeField]
        public UILabel FinishCooldownHardCurrencyCostLabel;

        [SerializeField]
        public UIButton AddAttemptsHardCurrencyButton;

        /// <summary>
        /// The variant at the chosen difficulty index. Most methods assume it is set by
        /// PopulateDungeonGroup; only the event text, button refresh and Update paths check it for
        /// null.
        /// </summary>
        internal IStaticDungeon CurrentDungeon;

        /// <summary>
        /// Difficulty variants of one dungeon group. PopulateDungeonDifficulties uses
        /// CurrentDungeon's position in this list to decide which arrow buttons to show.
        /// </summary>
        internal List<IStaticDungeon> DungeonGroup;

        internal IStaticWorldLocation WorldLocation;

        /// <summary>
        /// Dispatched when the loot chest icon is clicked. That icon is added only on the
        /// loot-multiplier path, not among first-time rewards.
        /// </summary>
        internal Signal DungeonLootTapped = new Signal();

        /// <summary>
        /// difficultyIndex must be a valid index into dungeons, or the indexer throws. Height
        /// starts at 200 and grows by 30 for difficulty arrows, 50 for event text and 20 for the
        /// auto-complete toggle. For example, three variants with event text and no toggle give 200
        /// + 30 + 50 = 280.
        /// </summary>
        public void PopulateDungeonGroup(List<IStaticDungeon> dungeons, int difficultyIndex, float lootMultiplier, IStaticWorldLocation worldLocation)
        {
            DungeonGroup = dungeons;
            CurrentDungeon = dungeons[difficultyIndex];
            WorldLocation = worldLocation;

            // base height
            int height = 200;

            bool hasDifficulties = DungeonGroup.Count > 1;
            DifficultyContainer.SetActive(hasDifficulties);
            if (hasDifficulties)
            {
                PopulateDungeonDifficulties();
                height += 30;
            }

            if (PopulateDungeonEventText())
            {
                height += 50;
            }
            
            // The auto-complete toggle appears only when no first-time rewards remain and the
            // player is a VIP at or above the dungeon's minimum level. When it shows, both cost
            // anchors move up by 22 so the cost row clears it.
            if ((!HasFirstTimeRewards()) &&
                (CurrentDungeon.AutoCompleteMinVipLevel <= RemoteDataModel.Instance.Player.VipLevel) &&
                RemoteDataModel.Instance.Player.IsVip())
            {
                AutoCompleteToggle.gameObject.SetActive(true);
                height += 20;
                CostContainer.bottomAnchor.absolute = 158;
                CostContainer.topAnchor.absolute = 203;
            }
            else
            {
                AutoCompleteToggle.gameObject.SetActive(false);
                CostContainer.bottomAnchor.absolute = 136;
                CostContainer.topAnchor.absolute = 181;
            }
            
            // PopulateDungeonLoot must run before RefreshDungeonEnterButton, because the button
            // logic picks the paid-entry cost from LootMultiplierStepper.Value, which the loot
            // step sets.
            PopulateDungeonCost();
            PopulateDungeonRecommendedPower();
            PopulateDungeonLoot(lootMultiplier);

            RefreshDungeonEnterButton();

            // The final height is applied before PositionOverlay so the overlay is placed using
            // its full size.
            GetComponent<UIWidget>().height = height;
            PositionOverlay();
        }

        /// <summary>
        /// Returns true when the label received text. During an active limited event it shows the
        /// event text plus the event's remaining time. Otherwise it falls back to the plain event
        /// text if that is non-empty. Update calls this every frame, so the remaining time keeps
        /// refreshing.
        /// </summary>
        private bool PopulateDungeonEventText()
        {
            string tag = CurrentDungeon != null ? CurrentDungeon.ActiveLimitedTag : string.Empty;
            bool createdText = CurrentDungeon != null && 
                               !string.IsNullOrEmpty(tag) && 
                               StaticEventDataModel.Instance.IsActive(tag) &&
                               CurrentDungeon.EventText != null;
            if (createdText)
            {
                EventDescriptionLabel.SetKey(string.Format("{0}\n{1}", CurrentDungeon.EventText.Value, StaticEventDataModel.Instance.GetTimeRemaining(tag)));
            }
            else
            {
                if ((CurrentDungeon != null) && (CurrentDungeon.EventText != null) && !string.IsNullOrEmpty(CurrentDungeon.EventText.Value))
                {
                    EventDescriptionLabel.SetKey(CurrentDungeon.EventText.Value);
                    createdText = true;
                }
                else
                {
                    EventDescriptionLabel.text = string.Empty;
                }
            }
            return createdText;
        }

        /// <summary>
        /// The header style compares player power with the variant's recommended power. An arrow is
        /// hidden at each end of the list; for example, with three variants at index 0 only the
        /// right arrow shows.
        /// </summary>
        private void PopulateDungeonDifficulties()
        {
            int playerPower = RemoteDataModel.Instance.GetPlayerPower();
            int recommendedPower = CurrentDungeon.DifficultyPower;
            int DifficultyIndex = DungeonGroup.IndexOf(CurrentDungeon);
            DifficultyLabel.SetKey(CurrentDungeon.DifficultyDisplayName);
            DifficultyLabel.GetComponent<MMStyledComponent>().LabelStyle = HolLabelStyle.DifficultyHeaderLabelStyle(playerPower, recommendedPower);
            DifficultyRightButton.gameObject.SetActive(DifficultyIndex < (DungeonGroup.Count - 1));
            DifficultyLeftButton.gameObject.SetActive(DifficultyIndex > 0);
        }

        private void PopulateDungeonRecommendedPower()
        {
            int playerPower = RemoteDataModel.Instance.GetPlayerPower();
            int recommendedPower = CurrentDungeon.DifficultyPower;
            RecommendedDifficultyLabel.text = NumberFormatter.Format(recommendedPower);
            RecommendedDifficultyLabel.GetComponent<MMStyledComponent>().LabelStyle = HolLabelStyle.DifficultyLabelStyle(playerPower, recommendedPower);
        }

        /// <summary>
        /// Picks one cost display, checking in this order: an attempt limit, then a cooldown (shown
        /// as free), then a spirit cost, then an energy cost. Cooldown info is looked up only for
        /// an active dungeon, so an inactive one always shows the full attempt count.
        /// </summary>
        private void PopulateDungeonCost()
        {
            DungeonCooldownInfo cooldownInfo = null;
            // The cooldown container starts hidden here; Update shows it once a cooldown is
            // detected.
            CooldownContainer.SetActive(false);

            if (CurrentDungeon.IsActive() && 
                (RemoteDataModel.Instance.PlayerDungeonList != null) && 
                (RemoteDataModel.Instance.PlayerDungeonList.CooldownInfo != null))
            {
                cooldownInfo = RemoteDataModel.Instance.PlayerDungeonList.CooldownInfo.FirstOrDefault(info => info.GroupId == CurrentDungeon.GroupId);
            }

            if (CurrentDungeon.MaxNumAttemptsPerRecurrence > 0)
            {
                AttemptsContainer.SetActive(true);
                EnergyCostContainer.SetActive(false);
                // Attempts left is the per-recurrence maximum minus the attempts already used in
                // the current recurrence. For example, a limit of 5 with 2 used shows 3.
                int attemptsLeft = CurrentDungeon.MaxNumAttemptsPerRecurrence;
                if (cooldownInfo != null)
                {
                    attemptsLeft -= cooldownInfo.GetCurrentRecurrenceNumAttempted();
                }
                AttemptsLabel.text = NumberFormatter.Format(attemptsLeft);
            }
            else if (CurrentDungeon.CooldownMinutes > 0)
            {
                AttemptsContainer.SetActive(true);
                EnergyCostContainer.SetActive(false);
                AttemptsLabel.SetKey("FREE_LABEL");
            }
            else
            {
                // A positive spirit cost takes precedence over the energy cost, and the icon
                // sprite changes to match.
                if (CurrentDungeon.SpiritCost.Value > 0)
                {
                    AttemptsContainer.SetActive(false);
                    EnergyCostContainer.SetActive(true);
                    EnergyCostLabel.text = NumberFormatter.Format(CurrentDungeon.SpiritCost.Value);
                    EnergyIcon.spriteName = "icon_spirit_small";
                }
                else
                {
                    AttemptsContainer.SetActive(false);
                    EnergyCostContainer.SetActive(true);
                    EnergyCostLabel.text = NumberFormatter.Format(CurrentDungeon.EnergyCost.Value);
                    EnergyIcon.spriteName = "icon_energy_small";
                }
            }
            // Runs on every branch, even when the energy container is hidden.
            WidgetUtil.AspectFit(EnergyIcon, 30, 24);
        }

        /// <summary>
        /// Seeds the stepper with the multiplier truncated to int, for example 2.0 becomes 2, and
        /// hides the multiplier row by default. First-time rewards take precedence: the multiplier
        /// row appears only when none remain and the dungeon lists multiplier costs.
        /// </summary>
        private void PopulateDungeonLoot(float lootMultiplier)
        {
            LootMultiplierContainer.SetActive(false);
            LootMultiplierStepper.Value = (int)lootMultiplier;

            bool hasFirstTimeRewards = HasFirstTimeRewards();
            if (hasFirstTimeRewards)
            {
                PopulateFirstTimeCompletionReward();
            }
            else
            {
                bool hasAbilityToSwitchLootMultiplier = CurrentDungeon.LootMultiplierCost != null && CurrentDungeon.LootMultiplierCost.Count > 0;
                if (hasAbilityToSwitchLootMultiplier)
                {
                    LootMultiplierContainer.SetActive(true);
                    PopulateLootMultiplier(lootMultiplier);
                }
            }
        }

        /// <summary>
        /// lootMultiplier must match a listed cost within NearlyEqualf tolerance. If no entry
        /// matches, it logs an error and returns before the stepper's choices or the reward icons
        /// are rebuilt.
        /// </summary>
        private void PopulateLootMultiplier(float lootMultiplier)
        {
            StaticLootMultiplierCostRef currentCost = CurrentDungeon.LootMultiplierCost.FirstOrDefault(x => MathUtil.NearlyEqualf(x.Multiplier, lootMultiplier));

            if (currentCost == null)
            {
                Logger.Error("{0}: can't find loot multiplier ref for multiplier: {1}", this, lootMultiplier);
                return;
            }
            
            
            List<int> fixedValues = new List<int>();
            // The stepper offers only multipliers the player may use: entries with no VIP minimum,
            // or whose minimum the player meets while VIP. For example, with costs 1x (level 0),
            // 2x (level 0) and 3x (level 3), a non-VIP player gets [1, 2].
            foreach (var previousMultiplierCost in CurrentDungeon.LootMultiplierCost)
            {
                if ((previousMultiplierCost.MinVipLevel == 0) || 
                    ((previousMultiplierCost.MinVipLevel <= RemoteDataModel.Instance.Player.VipLevel) &&
                    RemoteDataModel.Instance.Player.IsVip()))
                {
                    fixedValues.Add((int)previousMultiplierCost.Multiplier);       
                }
            }
            LootMultiplierStepper.FixedValues = fixedValues;

            if (fixedValues.Count > 0)
            {
                LootMultiplierStepper.Value = (int)currentCost.Multiplier;
            }
            else
            {
                Logger.Error(
                    "Loot multiplier mismatch: lootMultiplier count {0} fixedValues count {1} selectedDungeon Id {2} name {3}",
                    CurrentDungeon.LootMultiplierCost.Count, fixedValues.Count, CurrentDungeon.Id, CurrentDungeon.Name);
                LootMultiplierContainer.SetActive(false);
            }
            
            
            WidgetUtil.ClearChildren(RewardsTable.gameObject);
            GameObject rewardIconLabelSourceObj = (GameObject)Resources.Load(RewardIconLabelView.Prefab);

            // The reward label gains a prefix like "2x" only when the multiplier is above 1. Each
            // arrow is hidden when the value sits at that end of the stepper's range.
            int multiplier = LootMultiplierStepper.Value;
            RewardLabel.SetKey("{0} {1}", multiplier > 1 ? string.Format("{0}x", multiplier) : string.Empty, "REWARD_LABEL");
            LootMultiplierStepper.LeftArrowButton.gameObject.SetActive(multiplier != LootMultiplierStepper.MinValue);
            LootMultiplierStepper.RightArrowButton.gameObject.SetActive(multiplier != LootMultiplierStepper.MaxValue);

            if (CurrentDungeon.DisplayCurrencyRewardAmount.Value > 0)
            {
                RewardIconLabelView rewardView = NGUITools.AddChild(RewardsTable.gameObject, rewardIconLabelSourceObj).GetComponent<RewardIconLabelView>();
                // The amount is widened to long before multiplying, so large base amounts times
                // the multiplier do not overflow int. For example, 500 coins at 3x shows 1500.
                rewardView.Populate(CurrencyType.Coins, (long)CurrentDungeon.DisplayCurrencyRewardAmount.Value * LootMultiplierStepper.Value, 1);
            }
            if (CurrentDungeon.DisplayXpRewardAmount.Value > 0)
            {
                RewardIconLabelView rewardView = NGUITools.AddChild(RewardsTable.gameObject, rewardIconLabelSourceObj).GetComponent<RewardIconLabelView>();
                rewardView.Populate(StaticLootDataModel.Player_XpItemId, (long)CurrentDungeon.DisplayXpRewardAmount.Value * LootMultiplierStepper.Value, 1);
            }
            if (CurrentDungeon.DisplayLootRewardAmount.Value > 0)
            {
                RewardIconLabelView rewardView = NGUITools.AddChild(RewardsTable.gameObject, rewardIconLabelSourceObj).GetComponent<RewardIconLabelView>();
                rewardView.Populate(StaticLootDataModel.LootChestId, (long)CurrentDungeon.DisplayLootRewardAmount.Value * LootMultiplierStepper.Value, 1);
                EventDelegate.Add(rewardView.RewardButton.onClick, delegate
                                                                   {
                                                                       DungeonLootTapped.Dispatch();
                                                                   });
            }

            RewardsTable.Reposition();
        }

        /// <summary>
        /// True when the dungeon is not complete and has either a currency reward list or at least
        /// one item in its loot category. A non-null currency list counts even if it is empty.
        /// </summary>
        private bool HasFirstTimeRewards()
        {
            List<IStaticLoot> lootList = StaticLootCategory.GetLootInCategory(CurrentDungeon.LootCategoryGroupId);
            bool isCurrencyReward = CurrentDungeon.CurrencyRewards != null;
            bool isLootReward = lootList.Count > 0;
            bool dungeonCompleted = PlayerDungeonList.IsComplete(CurrentDungeon);
            isCurrencyReward &= !dungeonCompleted;
            isLootReward &= !dungeonCompleted;
            return isCurrencyReward || isLootReward;
        }

        /// <summary>
        /// Rebuilds the rewards table with one icon per currency reward and one per loot item in
        /// the dungeon's loot category. No multiplier is applied here.
        /// </summary>
        private void PopulateFirstTimeCompletionReward()
        {
            RewardLabel.SetKey("FIRST_COMPLETE_REWARD_LABEL");

            WidgetUtil.ClearChildren(RewardsTable.gameObject);
            GameObject rewardIconLabelSourceObj = (GameObject)Resources.Load(RewardIconLabelView.Prefab);

            if (CurrentDungeon.CurrencyRewards != null)
            {
                foreach (StaticCurrencyRewardsRef staticCurrencyRewardsRef in CurrentDungeon.CurrencyRewards)
                {
                    RewardIconLabelView rewardView = NGUITools.AddChild(RewardsTable.gameObject, rewardIconLabelSourceObj).GetComponent<RewardIconLabelView>();
                    rewardView.Populate(staticCurrencyRewardsRef, 1);
                }
            }
            List<IStaticLoot> lootList = StaticLootCategory.GetLootInCategory(CurrentDungeon.LootCategoryGroupId);
            foreach (IStaticLoot loot in lootList)
            {
                RewardIconLabelView rewardView = NGUITools.AddChild(RewardsTable.gameObject, rewardIconLabelSourceObj).GetComponent<RewardIconLabelView>();
                rewardView.Populate(loot, 1);
            }
            RewardsTable.Reposition();
        }

        /// <summary>
        /// Shows at most one of four buttons, in this priority order. Attempts used up shows the
        /// add-attempts button; an active cooldown shows the finish-cooldown button; a paid
        /// multiplier with no first-time rewards shows the hard-currency enter button; otherwise
        /// the normal enter button shows. Each chosen button stays hidden while the dungeon is
        /// inactive.
        /// </summary>
        private void RefreshDungeonEnterButton()
        {
            if (CurrentDungeon == null)
            {
                return;
            }
            // Matches the cost entry by comparing the truncated multiplier with the stepper's int
            // value, unlike the tolerance match in PopulateLootMultiplier.
            StaticLootMultiplierCostRef lootMultiplierCost = CurrentDungeon.LootMultiplierCost != null
                ? CurrentDungeon.LootMultiplierCost.FirstOrDefault(x => ((int) x.Multiplier) == LootMultiplierStepper.Value)
                : null;
            DungeonCooldownInfo cooldownInfo = null;
            if (CurrentDungeon.IsActive() &&
                (RemoteDataModel.Instance.PlayerDungeonList != null) &&
                (RemoteDataModel.Instance.PlayerDungeonList.CooldownInfo != null))
            {
                cooldownInfo = RemoteDataModel.Instance.PlayerDungeonList.CooldownInfo.FirstOrDefault(info => info.GroupId == CurrentDungeon.GroupId);
            }

            if ((cooldownInfo != null) &&
                (CurrentDungeon.MaxNumAttemptsPerRecurrence > 0) &&
                (cooldownInfo.GetCurrentRecurrenceNumAttempted() >= CurrentDungeon.MaxNumAttemptsPerRecurrence))
            {
                EnterDungeonButton.gameObject.SetActive(false);
                EnterDungeonHardCurrencyButton.gameObject.SetActive(false);
                FinishCooldownHardCurrencyButton.gameObject.SetActive(false);
                AddAttemptsHardCurrencyButton.gameObject.SetActive(CurrentDungeon.IsActive());
            }
            else
            {
                // Cooldown counts here only when the dungeon defines a positive CooldownMinutes;
                // cooldown info alone is not enough.
                if ((cooldownInfo != null) &&
                    cooldownInfo.InCooldown() &&
                    CurrentDungeon.IsActive() &&
                    (CurrentDungeon.CooldownMinutes > 0)
                    )
                {
                    EnterDungeonButton.gameObject.SetActive(false);
                    EnterDungeonHardCurrencyButton.gameObject.SetActive(false);
                    FinishCooldownHardCurrencyButton.gameObject.SetActive(CurrentDungeon.IsActive());
                    AddAttemptsHardCurrencyButton.gameObject.SetActive(false);
                    FinishCooldownHardCurrencyCostLabel.text = NumberFormatter.Format(CurrentDungeon.FinishCooldownCost.Amount);
                }
                else
                {
                    // A cost entry with Amount 0 falls through to the free enter button, so the
                    // base 1x multiplier can be free while higher ones cost hard currency.
                    if ((lootMultiplierCost != null) &&
                        (lootMultiplierCost.Amount > 0) &&
                        !HasFirstTimeRewards())
                    {
                        EnterDungeonButton.gameObject.SetActive(false);
                        EnterDungeonHardCurrencyButton.gameObject.SetActive(CurrentDungeon.IsActive());
                        FinishCooldownHardCurrencyButton.gameObject.SetActive(false);
                        AddAttemptsHardCurrencyButton.gameObject.SetActive(false);
                        EnterDungeonHardCurrencyCostLabel.text = NumberFormatter.Format(lootMultiplierCost.Amount);
                    }
                    else
                    {
                        EnterDungeonButton.gameObject.SetActive(true);
                        // This second call overrides the one above it, so the button's visibility
                        // ends up following IsActive.
                        EnterDungeonButton.gameObject.SetActive(CurrentDungeon.IsActive());
                        EnterDungeonHardCurrencyButton.gameObject.SetActive(false);
                        FinishCooldownHardCurrencyButton.gameObject.SetActive(false);
                        AddAttemptsHardCurrencyButton.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Runs every frame. It refreshes the event countdown, then uses
        /// CooldownContainer.activeSelf as the current state and changes containers only on a
        /// transition, so RefreshDungeonEnterButton runs once per change rather than every frame.
        /// Without cooldown info, the containers and buttons are left untouched.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            PopulateDungeonEventText();
            DungeonCooldownInfo cooldownInfo = null;
            if ((CurrentDungeon != null) &&
                CurrentDungeon.IsActive() &&
                (RemoteDataModel.Instance.PlayerDungeonList != null) &&
                (RemoteDataModel.Instance.PlayerDungeonList.CooldownInfo != null))
            {
                cooldownInfo = RemoteDataModel.Instance.PlayerDungeonList.CooldownInfo.FirstOrDefault(info => info.GroupId == CurrentDungeon.GroupId);
            }
            if ((cooldownInfo != null) && (CurrentDungeon != null))
            {
                // Used-up attempts win over a running cooldown, matching the priority in
                // RefreshDungeonEnterButton.
                if ((CurrentDungeon.MaxNumAttemptsPerRecurrence > 0) &&
                    (cooldownInfo.GetCurrentRecurrenceNumAttempted() >= CurrentDungeon.MaxNumAttemptsPerRecurrence))
                {
                    if (CooldownContainer.activeSelf)
                    {
                        CooldownContainer.SetActive(false);
                        AttemptsContainer.SetActive(true);
                        RefreshDungeonEnterButton();
                    }
                }
                else if (cooldownInfo.InCooldown() && CurrentDungeon.IsActive() && (CurrentDungeon.CooldownMinutes > 0))
                {
                   // The remaining time is rewritten every frame while the cooldown runs; the
                   // containers swap only on the first frame of it.
                   CooldownLabel.text = cooldownInfo.GetTimeRemaining();
                    if (!CooldownContainer.activeSelf)
                    {
                        CooldownContainer.SetActive(true);
                        AttemptsContainer.SetActive(false);
                        RefreshDungeonEnterButton();
                    }
                }
                else
                {
                    if (CooldownContainer.activeSelf)
                    {
                        CooldownContainer.SetActive(false);
                        AttemptsContainer.SetActive(true);
                        RefreshDungeonEnterButton();
                    }
                }
            }
        }

        /// <summary>
        /// Requires PopulateDungeonGroup to have set WorldLocation, or this getter dereferences
        /// null.
        /// </summary>
        protected override MMVector3 MapPosition
        {
            get { return WorldLocation.Position; }
        }

        /// <summary>
        /// A fixed 30 by 30 rectangle at the origin, returned on every call whatever the node.
        /// </summary>
        protected override Rect NodeBounds
        {
            get { return new Rect(0, 0, 30, 30); }
        }
    }
}
