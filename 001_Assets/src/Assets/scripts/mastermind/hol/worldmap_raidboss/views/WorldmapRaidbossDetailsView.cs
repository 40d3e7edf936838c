/*
 * Shows one raid boss battle's details in a world map overlay: the energy cost and its icon, an
 * optional event description, the rewards, and a difficulty picker with arrow buttons. Populate
 * stores the model, battle and location, and clamps the kept difficulty index to the battle's
 * list. It then redraws dungeon info, rewards and difficulty before positioning the overlay. The
 * overlay is tall with the enter button when the battle is the model's active one, short without
 * it otherwise, and shorter still when there is no description. The difficulty index carries over
 * between Populate calls and changes only through clamping and the arrows.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models.raidboss;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.views
{
    public class WorldmapRaidbossDetailsView : WorldMapOverlayView
    {
        /// <summary>
        /// Heights in widget units. With no description, EVENT_TEXT_OFFSET is taken off either one,
        /// so 345 becomes 310 and 300 becomes 265.
        /// </summary>
        private const int SHORT_HEIGHT = 300;
        private const int TALL_HEIGHT = 345;
        private const int EVENT_TEXT_OFFSET = 35;

        [SerializeField]
        public UILabel DifficultyLabel;
        [SerializeField]
        public UIButton DifficultyRightButton;
        [SerializeField]
        public UIButton DifficultyLeftButton;
        [SerializeField]
        public UILabel RecommendedDifficultyLabel;

        [SerializeField]
        public UISprite EnergyIcon;
        [SerializeField]
        public UILabel EnergyCostLabel;
        [SerializeField]
        public UILabel DamageCapLabel;
        [SerializeField]
        public UILabel DamageBoostLabel;

        [SerializeField]
        public UITable RewardsTable;
        [SerializeField]
        public GameObject RewardPrefab;

        [SerializeField]
        public UIWidget SubContentWidget;
        [SerializeField]
        public UILabel EventDescriptionLabel;

        [SerializeField]
        public UIButton EnterDungeonButton;

        [SerializeField]
        public UIWidget Background;
        [SerializeField]
        public UIWidget ContentContainer;

        private UIWidget _widget;

        /// <summary>
        /// Fetches the UIWidget on this object on first use and reuses it afterwards.
        /// </summary>
        internal UIWidget MyWidget
        {
            get
            {
                if (_widget == null)
                {
                    _widget = GetComponent<UIWidget>();
                }
                return _widget;
            }
        }

        /// <summary>
        /// Populate sets these, and the mediator reads them back to redraw or to build the game
        /// mode.
        /// </summary>
        internal IBossListDisplayModel Model;
        internal IBossBattleDisplayModel Battle;
        internal IStaticWorldLocation WorldLocation { get; set; }

        private int _selectedDiffIndex;
        /// <summary>
        /// Resizing happens only when the target differs from this value. The first Populate that
        /// targets exactly 345 therefore keeps the widget height and button state it already had.
        /// </summary>
        private int _currentHeight = TALL_HEIGHT;

        internal IStaticRaidBossDifficulty SelectedDifficulty
        {
            get 
            {
                // A null or empty list yields a fresh difficulty, so callers never get null.
                // Otherwise the index is one that SelectDefaultDifficulty or the arrows kept in
                // range.
                return (Battle.Difficulties != null && Battle.Difficulties.Count > 0) ? Battle.Difficulties[_selectedDiffIndex] : new StaticRaidBossDifficulty();
            }
        }

        protected override void Start()
        {
            base.Start();

            // The arrows change the index and redraw only the difficulty section.
            EventDelegate.Add(DifficultyLeftButton.onClick, OnLeftButtonClick);
            EventDelegate.Add(DifficultyRightButton.onClick, OnRightButtonClick);
        }

        public void Populate(IBossListDisplayModel model, IBossBattleDisplayModel battle, IStaticWorldLocation worldLocation)
        {
            Model = model;
            Battle = battle;
            WorldLocation = worldLocation;
            // Clamping must come before drawing, because DrawDifficulty indexes the list with this
            // value.
            SelectDefaultDifficulty();

            DrawDungeonInfo();
            DrawBattleInfo();
            DrawDifficulty();

            PositionOverlay();
        }

        private void SelectDefaultDifficulty()
        {
            // On an empty list the clamp gives -1, which is then raised back to 0.
            if (Battle.Difficulties != null && _selectedDiffIndex >= Battle.Difficulties.Count)
            {
                // For example, index 4 with 3 difficulties becomes 2.
                _selectedDiffIndex = Battle.Difficulties.Count - 1;
            }
            if (_selectedDiffIndex < 0)
            {
                _selectedDiffIndex = 0;
            }
        }

        private void DrawDungeonInfo()
        {
            EnergyCostLabel.text = NumberFormatter.Format(Model.StaticDungeon.RaidBossEnergyCostAmount.Value);

            KeyValuePair<string, string> pair = StaticResourceRewardsRef.ResourceIconName(ResourceType.raidBossEnergyPoint);
            // The atlas prefab path repeats the key, so a key k loads "atlases/k/k".
            EnergyIcon.atlas = Resources.Load<GameObject>(string.Format("atlases/{0}/{0}", pair.Key)).GetComponent<UIAtlas>();
            EnergyIcon.spriteName = pair.Value;

            int offset = 0;
            // Without a description, the label is cleared and the sub-content sits at y 35. The
            // same 35 is taken off the overlay height below.
            if (string.IsNullOrEmpty(Battle.Description))
            {
                EventDescriptionLabel.SetKey(string.Empty);
                offset = EVENT_TEXT_OFFSET;
                SubContentWidget.SetY(EVENT_TEXT_OFFSET);
            }
            else
            {
                EventDescriptionLabel.SetKey(Battle.Description);
                SubContentWidget.SetY(0);
            }

            // Reference check: only the active battle gets the tall layout and the enter button.
            if (Model.ActiveBattle == Battle)
            {
                // After a height change, the background and content container anchors are updated
                // so they follow the new size.
                if (_currentHeight != TALL_HEIGHT - offset)
                {
                    MyWidget.height = _currentHeight = TALL_HEIGHT - offset;
                    EnterDungeonButton.gameObject.SetActive(true);
                    Background.UpdateAnchors();
                    ContentContainer.UpdateAnchors();
                }

            }
            else
            {
                if (_currentHeight != SHORT_HEIGHT - offset)
                {
                    // For example, an inactive battle with no description gets 300 - 35 = 265.
                    MyWidget.height = _currentHeight = SHORT_HEIGHT - offset;
                    EnterDungeonButton.gameObject.SetActive(false);
                    Background.UpdateAnchors();
                    ContentContainer.UpdateAnchors();
                }
            }
        }

        private void DrawBattleInfo()
        {
            // The loop stops only when the table has no children, so each Destroy call must take
            // GetChild(0) out of the table at once. Clearing first keeps repeated Populate calls
            // from stacking rewards.
            while (RewardsTable.transform.childCount > 0)
            {
                NGUITools.Destroy(RewardsTable.transform.GetChild(0));
            }
            // Currency rewards are added first and loot rewards after them, both at scale 1.0.
            // Reposition then lays them out.
            RewardIconLabelView.AddCurrencyRewards(RewardsTable, RewardPrefab, Battle.CurrencyRewards, 1.0f);
            RewardIconLabelView.AddLootRewards(RewardsTable, RewardPrefab, Battle.LootCategoryGroupId, 1.0f);

            RewardsTable.Reposition();
        }

        private void DrawDifficulty()
        {
            // Player power is compared with the difficulty's power to pick the styles of the
            // header label and the recommended label.
            var playerPower = RemoteDataModel.Instance.GetPlayerPower();
            DifficultyLabel.SetKey(SelectedDifficulty.DisplayName);
            DifficultyLabel.GetComponent<UI.MMStyledComponent>().LabelStyle = UI.HolLabelStyle.DifficultyHeaderLabelStyle(playerPower, SelectedDifficulty.DifficultyPower);
            DamageBoostLabel.text = SelectedDifficulty.DisplayDamageMultiplier;
            RecommendedDifficultyLabel.text = NumberFormatter.Format(SelectedDifficulty.DifficultyPower);
            RecommendedDifficultyLabel.GetComponent<UI.MMStyledComponent>().LabelStyle = UI.HolLabelStyle.DifficultyLabelStyle(playerPower, SelectedDifficulty.DifficultyPower);
            DamageCapLabel.text = NumberFormatter.Format(SelectedDifficulty.DamageCap);

            // With 3 difficulties at index 2, only the left arrow shows. With none, Count - 1 is
            // -1, so both arrows are hidden.
            var hasMoreDifficulties = _selectedDiffIndex < Battle.Difficulties.Count - 1;
            DifficultyRightButton.gameObject.SetActive(hasMoreDifficulties);
            DifficultyLeftButton.gameObject.SetActive(_selectedDiffIndex > 0);
        }

        private void OnLeftButtonClick()
        {
            // Steps back and wraps from the first to the last entry, so with 3 difficulties 0
            // becomes 2.
            _selectedDiffIndex = _selectedDiffIndex == 0 ? Battle.Difficulties.Count - 1 : _selectedDiffIndex - 1;
            DrawDifficulty();
        }

        private void OnRightButtonClick()
        {
            // Steps forward with modulo wrap, so with 3 difficulties 2 becomes 0.
            _selectedDiffIndex = (_selectedDiffIndex + 1) % Battle.Difficulties.Count;
            DrawDifficulty();
        }

        protected override MMVector3 MapPosition
        {
            get { return WorldLocation.Position; }
        }

        /// <summary>
        /// Reports a fixed 50 by 50 rectangle at the origin as the node bounds.
        /// </summary>
        protected override Rect NodeBounds
        {
            get
            {
                return new Rect(0, 0, 50, 50);
            }
        }
    }
}
