/*
 * Overlay for one boss battle on the world map. It shows remaining attempts, an optional
 * description, the recommended power, the rewards, and an enter or add-attempts button. Populate
 * stores the model, the battle and the location, then draws dungeon info, rebuilds the rewards and
 * positions the overlay. The base class reads MapPosition and NodeBounds for that positioning. The
 * overlay is tall when the battle is the model's active battle and short otherwise, and 35 units
 * shorter again when there is no description.
 */
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.raidboss;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_personalboss.views
{
	public class WorldmapPersonalbossDetailsView : WorldMapOverlayView
	{
		[SerializeField] public UILabel RecommendedDifficultyLabel;
		[SerializeField] public GameObject AttemptsContainer;
		[SerializeField] public UILabel AttemptsLabel;
		[SerializeField] public UITable RewardsTable;
		[SerializeField] public GameObject RewardPrefab;
		[SerializeField] public UILabel EventDescriptionLabel;
		[SerializeField] public UIButton EnterDungeonButton;
		[SerializeField] public UIButton AddAttemptsButtonDungeonButton;
		[SerializeField] public UIWidget Background;
		[SerializeField] public UIWidget ContentContainer;
		[SerializeField] public UIWidget SubContentWidget;
        
		/// <summary>
		/// Kept so the mediator can redraw with the same data or compare the shown model with the
		/// manager's.
		/// </summary>
		internal IBossListDisplayModel Model;
		internal IBossBattleDisplayModel Battle;
		/// <summary>
		/// Starts at the tall height, so the first active populate with a description skips the
		/// resize.
		/// </summary>
		private int _currentHeight = TALL_HEIGHT;

		private const int SHORT_HEIGHT = 220;
		private const int TALL_HEIGHT = 270;
		private const int EVENT_TEXT_OFFSET = 35;

		private UIWidget _widget;
		/// <summary>
		/// Looked up once and then cached.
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

	    internal IStaticWorldLocation WorldLocation { get; set; }
        
		public void Populate(IBossListDisplayModel model, IBossBattleDisplayModel battle, IStaticWorldLocation worldLocation)
		{
			Model = model;
			Battle = battle;
		    WorldLocation = worldLocation;

			DrawDungeonInfo();
			DrawBattleInfo();
			PositionOverlay();
		}

		private void DrawDungeonInfo()
		{
			DungeonCooldownInfo cooldownInfo = Model.CooldownInfo;

			AttemptsContainer.SetActive(true);
			// Remaining = max per recurrence minus attempts made this recurrence. For example, max
			// 3 with 1 attempted gives 2. Without cooldown info the full max is shown.
			int attemptsLeft = Model.StaticDungeon.MaxNumAttemptsPerRecurrence;
			if (cooldownInfo != null)
			{
				attemptsLeft -= cooldownInfo.GetCurrentRecurrenceNumAttempted();
			}
			AttemptsLabel.text = NumberFormatter.Format(attemptsLeft);

			int eventTextOffset = 0;
			if (string.IsNullOrEmpty(Battle.Description))
			{
				EventDescriptionLabel.SetKey(string.Empty);
				// With no description the offset takes 35 off the height and the sub content is
				// set to y 35. Active without a description gives 270 - 35 = 235; inactive with
				// one gives 220.
				eventTextOffset = EVENT_TEXT_OFFSET;
				WidgetUtil.SetY(SubContentWidget, EVENT_TEXT_OFFSET);
			}
			else
			{
				EventDescriptionLabel.SetKey(Battle.Description);
				WidgetUtil.SetY(SubContentWidget, 0f);
			}

            if (Model.ActiveBattle == Battle)
			{
				// Enter shows only with attempts left, and add-attempts only at exactly zero.
				EnterDungeonButton.gameObject.SetActive(attemptsLeft > 0);
				AddAttemptsButtonDungeonButton.gameObject.SetActive(attemptsLeft == 0);

				// Resizing and re-anchoring happen only when the height actually changes.
				if (_currentHeight != (TALL_HEIGHT - eventTextOffset))
				{
					_currentHeight = (TALL_HEIGHT - eventTextOffset);
					MyWidget.height = TALL_HEIGHT - eventTextOffset;
					Background.UpdateAnchors();
					ContentContainer.UpdateAnchors();
				}
			}
			else
			{
				if (_currentHeight != (SHORT_HEIGHT - eventTextOffset))
				{
					_currentHeight = (SHORT_HEIGHT - eventTextOffset);
					MyWidget.height = SHORT_HEIGHT - eventTextOffset;

					EnterDungeonButton.gameObject.SetActive(false);
					AddAttemptsButtonDungeonButton.gameObject.SetActive(false);
					Background.UpdateAnchors();
					ContentContainer.UpdateAnchors();
				}
			}

			int playerPower = RemoteDataModel.Instance.GetPlayerPower();
			// Only the first difficulty is shown. Its label style is chosen by comparing the
			// player's power with that difficulty's power.
			IStaticRaidBossDifficulty raidBossDifficulty = Battle.Difficulties[0];
			RecommendedDifficultyLabel.text = NumberFormatter.Format(raidBossDifficulty.DifficultyPower);
			RecommendedDifficultyLabel.GetComponent<UI.MMStyledComponent>().LabelStyle = UI.HolLabelStyle.DifficultyLabelStyle(playerPower, raidBossDifficulty.DifficultyPower);
		}

		private void DrawBattleInfo()
		{
			// Removes every old reward entry before adding new ones, so repeated Populate calls do
			// not stack rewards. The loop relies on each call taking the child out of the table.
			while (RewardsTable.transform.childCount > 0)
			{
				NGUITools.Destroy(RewardsTable.transform.GetChild(0));
			}

			// Currency rewards are added before loot rewards, both at scale 1.
			RewardIconLabelView.AddCurrencyRewards(RewardsTable, RewardPrefab, Battle.CurrencyRewards, 1.0f);
			RewardIconLabelView.AddLootRewards(RewardsTable, RewardPrefab, Battle.LootCategoryGroupId, 1.0f);

			RewardsTable.Reposition();
		}

		override protected MMVector3 MapPosition
		{
			// WorldLocation is set in Populate, so it must run before any positioning reads this.
			get { return WorldLocation.Position; }
		}

		override protected Rect NodeBounds
		{
			// Fixed 50 by 50 bounds around the node, whatever the battle.
			get { return new Rect(0.0f, 0.0f, 50.0f, 50.0f); }
		}
		
	}
}
