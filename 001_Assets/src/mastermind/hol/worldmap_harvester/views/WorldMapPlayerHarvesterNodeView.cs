/*
 * Shows one harvester as a world map marker, either the player's own harvester or an entry from
 * the PvP battle list. Populate clears the reused node, keeps whichever concrete type the
 * harvester is, and sets the rarity stars and marker sprite from the static harvester. It then
 * shows widgets for the state: a pickaxe when not started, a progress bar when active, the reward
 * icon and claimable amount when complete, or crossed swords and a name for battle list entries.
 * Update refreshes the countdown each frame while an own harvester is active.
 */
using System;
using System.Linq;

using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.core;
using mastermind.core.util;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.util;

using UnityEngine;


namespace mastermind.hol.worldmap_harvester.views
{
	public class WorldMapPlayerHarvesterNodeView : WorldMapNodeView
	{
		/// <summary>
		/// These are marker sprite name prefixes. XP mines append the reward hero class Character,
		/// and any marker appends _selected while selected.
		/// </summary>
		public const string MineGems = "mine_gems";
		public const string MineGold = "mine_gold";
		public const string MineXp = "mine_xp";
		/// <summary>
		/// These set the box the loot reward icon is aspect-fitted into.
		/// </summary>
		private const int RewardIconMaxWidth = 58;
		private const int RewardIconMaxHeight = 46;

		[SerializeField]
		public GameObject ProgressBarContainer;

		[SerializeField]
		public HolProgressBar ProgressBar;

		[SerializeField]
		public UILabel ProgressLabel;

		[SerializeField]
		public UISprite WorldMapActionSprite;

		[SerializeField]
		public UISprite FrontEndActionSprite;

		[SerializeField]
		public UISprite ActionIcon;

		[SerializeField]
		public GameObject ActionSpriteBg;

		[SerializeField]
		public UILabel ClaimAmountLabel;

		[SerializeField]
		public UITable RarityTable;



		//shared fields
		internal PlayerHarvester PlayerHarvester;
		/// <summary>
		/// Both are set from casts of the harvester passed to Populate. The mediator and container
		/// check which one is non-null to tell own harvesters from PvP entries.
		/// </summary>
		internal PlayerHarvesterBattleListItem PlayerHarvesterBattleListItem;
		/// <summary>
		/// This stays null after a reset unless Populate receives a location.
		/// </summary>
		internal IStaticWorldLocation WorldLocation;

		//state handling
		private IStaticHarvester _staticHarvester;
		/// <summary>
		/// The full harvest time in seconds, used as the denominator of the progress fraction.
		/// </summary>
		private float _harvestDurationSeconds;

		#region Object pooling
		/// <summary>
		/// Reset to unpopulated state for object pooling
		/// </summary>
		private void ResetNode()
		{
			// A reused node must start blank, because the state-specific Populate methods only
			// switch on the widgets they need.
			PlayerHarvester = null;
			PlayerHarvesterBattleListItem = null;
			WorldLocation = null;
			_staticHarvester = null;
			_harvestDurationSeconds = 0;
			ProgressBarContainer.SetActive(false);
			WorldMapActionSprite.gameObject.SetActive(false);
			FrontEndActionSprite.gameObject.SetActive(false);
			ActionIcon.gameObject.SetActive(false);
			ActionSpriteBg.gameObject.SetActive(false);
			Label.text = string.Empty;
			ClaimAmountLabel.text = string.Empty;
		}
		#endregion

		/// <summary>
		/// Populate node with harvester
		/// </summary>
		public void Populate(IPlayerHarvester playerHarvester, IStaticWorldLocation worldLocation)
		{
			// The node is reset first so nothing from its previous harvester survives reuse.
			ResetNode();
			PlayerHarvester = playerHarvester as PlayerHarvester;
			PlayerHarvesterBattleListItem = playerHarvester as PlayerHarvesterBattleListItem;
			// Static data is applied before the type branch, and it runs RefreshState, so the
			// marker and stars are set even when neither cast matches.
			Populate(playerHarvester.StaticHarvester, worldLocation);
			if (PlayerHarvester != null)
			{
				Populate(PlayerHarvester);
			}
			else if (PlayerHarvesterBattleListItem != null)
			{
				Populate(PlayerHarvesterBattleListItem);
			}
			else
			{
				// Neither cast matched, so the node keeps its marker and rarity stars but shows no
				// state widgets.
				Logger.Error("Unable to cast IPlayerHarvester to PlayerHarvester or PlayerHarvesterBattleListItem");
			}
		}

		private void Populate(PlayerHarvester playerHarvester)
		{
			switch (playerHarvester.State)
			{
				case HarvesterState.NotStarted:
					WorldMapActionSprite.gameObject.SetActive(true);
					ActionSpriteBg.SetActive(true);
					WorldMapActionSprite.spriteName = "map_pickaxe";
					WidgetUtil.AspectFit(WorldMapActionSprite, WorldMapActionSprite.width, WorldMapActionSprite.height);
					break;
				// Active harvesters show only the progress bar, which Update fills every frame.
				case HarvesterState.Active:
					ProgressBarContainer.SetActive(true);
					ActionSpriteBg.SetActive(false);
					break;
				case HarvesterState.Complete:
					//gem or gold
					if (playerHarvester.StaticHarvester.CurrencyRewards != null)
					{
						if (playerHarvester.StaticHarvester.CurrencyRewards[0].Type == CurrencyType.Gem)
						{
							FrontEndActionSprite.gameObject.SetActive(true);
							ActionSpriteBg.SetActive(true);
							FrontEndActionSprite.spriteName = "icon_gem_small";
							WidgetUtil.AspectFit(FrontEndActionSprite, FrontEndActionSprite.width, FrontEndActionSprite.height);
						}
						// Currency types other than gem or gold set no icon but still get the
						// amount label.
						if (playerHarvester.StaticHarvester.CurrencyRewards[0].Type == CurrencyType.Gold)
						{
						FrontEndActionSprite.gameObject.SetActive(true);
							ActionSpriteBg.SetActive(true);
							FrontEndActionSprite.spriteName = "icon_coin_small";
							WidgetUtil.AspectFit(FrontEndActionSprite, FrontEndActionSprite.width, FrontEndActionSprite.height);
						}

						var total = playerHarvester.StaticHarvester.CurrencyRewards[0].Amount;
						// This is the claimable share after theft, rounded down. For example, a
						// total of 500 with StolenPercentage 0.3 gives floor(0.7 × 500) = 350, and
						// the label shows claim/total.
						var claim = Mathf.FloorToInt((1 - playerHarvester.StolenPercentage) * total);
						ClaimAmountLabel.text = string.Format("{0}/{1}", claim.Format(), total.Format());
					}
					else
					{
						// Loot harvesters count each item loot as one and each currency loot by
						// its quantity; other loot types add nothing. For example, two items plus
						// a currency loot of 50 give 52.
						var totalPotentialClaimAmount = 0;
						var lootInCategory = StaticLootCategory.GetLootInCategory(playerHarvester.StaticHarvester.LootCategoryGroupId);
						foreach (var loot in lootInCategory)
						{
							if (loot.Type == LootType.Item)
							{
								totalPotentialClaimAmount ++;
							}
							else if(loot.Type == LootType.Currency) 
							{
								totalPotentialClaimAmount += loot.Quantity;
							}
						}

						var claim = Mathf.FloorToInt((1 - playerHarvester.StolenPercentage) * totalPotentialClaimAmount);
						ClaimAmountLabel.text = string.Format("{0}/{1}", claim.Format(), totalPotentialClaimAmount.Format());
						
						// The icon comes from the item in the first loot entry. If that item has
						// its own loot category, the icon of the first item in that category is
						// used instead.
						var xpItem = mastermind.hol.gamedata.models.StaticDataModel.Instance.Get<IStaticItem>(lootInCategory[0].RewardId);
						var rewardIcon = xpItem.DisplayIcon;

						var xpItemLootInCategory = StaticLootCategory.GetLootInCategory(xpItem.LootCategoryGroupId);
						if (xpItemLootInCategory.Any())
						{
							rewardIcon = mastermind.hol.gamedata.models.StaticDataModel.Instance.Get<IStaticItem>(xpItemLootInCategory[0].RewardId).DisplayIcon;
						}

						// The icon widgets are switched on only in the atlas-load callback, once
						// the atlas is available.
						AtlasLoader.Instance.LoadAtlasForSprite(rewardIcon, atlas =>
								{
									ActionIcon.gameObject.SetActive(true);
									ActionSpriteBg.SetActive(true);
									ActionIcon.atlas = atlas;
									ActionIcon.spriteName = rewardIcon;
									WidgetUtil.AspectFit(ActionIcon, RewardIconMaxWidth, RewardIconMaxHeight);
								});
					}

					break;
			}
		}

		/// <summary>
		/// Battle list entries always show crossed swords and the entry's display name, whatever
		/// their state.
		/// </summary>
		private void Populate(PlayerHarvesterBattleListItem playerHarvesterBattleItem)
		{
			ActionSpriteBg.gameObject.SetActive(true);
			WorldMapActionSprite.gameObject.SetActive(true);
			WorldMapActionSprite.spriteName = "map_crossedswords";
			WidgetUtil.AspectFit(WorldMapActionSprite, WorldMapActionSprite.width, WorldMapActionSprite.height);

			// Encoding is turned off so NGUI shows the name as literal text instead of parsing it
			// for markup.
			Label.supportEncoding = false;
			Label.text = playerHarvesterBattleItem.DisplayName;
		}

		protected override float OrthographicSizeForMarker { get { return StaticGameProp.WorldMapHarvesterOrthographicSizeForMarker; } }

		private void Populate(IStaticHarvester staticHarvester, IStaticWorldLocation worldLocation = null)
		{
			_staticHarvester = staticHarvester;
			// Hours are converted to seconds; for example, a 4-hour harvester gives 14400.
			_harvestDurationSeconds = staticHarvester.HarvestDurationHours * 60 * 60;
			if (worldLocation != null)
			{
				WorldLocation = worldLocation;
			}

			RefreshState();

			// The stars are the children of RarityTable. The first Rarity.Id of them are shown and
			// the rest hidden, so rarity 3 shows three stars, and Reposition lays out the visible
			// ones.
			int harvesterRarity = staticHarvester.Rarity.Id;
			int tableIndex = 0;
			foreach (Transform stars in RarityTable.transform)
			{
				stars.gameObject.SetActive(tableIndex < harvesterRarity);
				tableIndex ++;
			}

			RarityTable.Reposition();
		}

		protected override MMVector3? MapPosition { get { return WorldLocation.Position; } }

		private void UpdateActiveState()
		{
			var timeRemaining = PlayerHarvester.GetTimeRemaining(MmDateTime.Now);
			ProgressLabel.text = DateTimeFormatter.FormatTimeSpan(timeRemaining);

			// This is the elapsed fraction of the harvest. With 14400 s in total and 3600 s left,
			// (14400 − 3600) / 14400 = 0.75.
			var percent = (float)(_harvestDurationSeconds - timeRemaining.TotalSeconds) / _harvestDurationSeconds;

			ProgressBar.SetPercent(percent, false);
		}

		protected override void RefreshState()
		{
			string spriteName = string.Empty;
			// Gem and gold mines use fixed marker names. Loot mines become mine_xp_ plus the
			// Character of the reward item's HeroClass, found the same way as the reward icon in
			// Populate.
			if (_staticHarvester.CurrencyRewards != null)
			{
				if (_staticHarvester.CurrencyRewards[0].Type == CurrencyType.Gem)
				{
					spriteName = MineGems;
				}
				if (_staticHarvester.CurrencyRewards[0].Type == CurrencyType.Gold)
				{
					spriteName = MineGold;
				}
			}
			else
			{
				var lootInCategory = StaticLootCategory.GetLootInCategory(_staticHarvester.LootCategoryGroupId);
				var xpItem = mastermind.hol.gamedata.models.StaticDataModel.Instance.Get<IStaticItem>(lootInCategory[0].RewardId);
				var rewardItemClass = xpItem.HeroClass;

				var xpItemLootInCategory = StaticLootCategory.GetLootInCategory(xpItem.LootCategoryGroupId);
				if (xpItemLootInCategory.Any())
				{
					rewardItemClass = mastermind.hol.gamedata.models.StaticDataModel.Instance.Get<IStaticItem>(xpItemLootInCategory[0].RewardId).HeroClass;
				}

				spriteName = string.Format("{0}_{1}", MineXp, rewardItemClass.Character);
			}

			// Selection adds the _selected suffix, giving for example mine_gold_selected.
			spriteName = string.Format("{0}{1}", spriteName, Selected ? "_selected" : string.Empty);

			// The marker sprite is assigned only when the atlas-load callback runs.
			AtlasLoader.Instance.LoadAtlasForSprite(spriteName, atlas =>
				{
					MarkerSprite.atlas = atlas;
					MarkerSprite.spriteName = spriteName;
				});
		}

		protected override void Update()
		{
			//update the timer every frame, if the harvester is in-progress
			if (PlayerHarvester != null && PlayerHarvester.State == HarvesterState.Active)
			{
				UpdateActiveState();
			}

			// The base update still runs every frame, whatever the harvester's state.
			base.Update();
		}
	}
}
