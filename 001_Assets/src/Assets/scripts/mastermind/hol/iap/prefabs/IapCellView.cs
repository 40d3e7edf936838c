/*
 * Renders one IAP offer cell. Populate fills the name, icon, limited-time banner, first currency
 * reward, bonus percentage and a grid of featured loot cells, while leaving the price empty and
 * the buy button disabled. Verify later supplies the store product, sets the price text and
 * enables the button. Update refreshes the countdown text every frame while the banner is shown.
 * The mediator reads StaticIap, IapProduct and ForceAllIapActive when the button is clicked.
 */
using System;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.iap.models;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.iap;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.util;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.iap.prefabs
{
	public class IapCellView : View
	{
		public IapCellView() : base()
		{
		}

		[SerializeField]
		public UIButton BuyItemButton;

		[SerializeField]
		public UISprite RewardIcon;

		[SerializeField]
		public UISprite MainIcon;

		[SerializeField]
		public UILabel RewardLabel;

		[SerializeField]
		public GameObject RewardTable;
		
		[SerializeField]
		public UILabel PriceLabel;

		[SerializeField]
		public GameObject LimitedBanner;

		[SerializeField]
		public UILabel LimitedLabel;

		[SerializeField]
		public UILabel NameLabel;

		[SerializeField]
		public UILabel BonusLabel;

		[SerializeField]
		public GameObject IapLootCellPrefab;
			
		[SerializeField]
		public UILabel NewLabel;

		internal bool Verified;
		internal bool ForceAllIapActive;
		/// <summary>
		/// Set by Populate and read by Update and the mediator.
		/// </summary>
		internal IStaticIap StaticIap;
		/// <summary>
		/// Stays null until Verify runs; the mediator dispatches this value with the purchase
		/// signal.
		/// </summary>
		internal IIapProduct IapProduct;

		public void Populate(IStaticIap item, bool forceAllIapActive)
		{
			ForceAllIapActive = forceAllIapActive;
			// The button stays disabled until Verify supplies the store product and price.
			BuyItemButton.enabled = false;

			StaticIap = item;

			// Forcing all offers active also hides the limited banner, which stops Update from
			// refreshing the countdown.
			LimitedBanner.SetActive(item.IsLimited() && !forceAllIapActive);
			LimitedLabel.text = item.GetTimeRemaining();

			NameLabel.SetKey(item.DisplayName);
			PriceLabel.text = string.Empty;

			var percentBonus = 0;

			NewLabel.gameObject.SetActive(InAppNotificationManager.Iaps.IsNew(item));

			if (item.Icon != null)
			{
				// The atlas arrives through a callback, so the sprite is assigned only once the
				// atlas is available.
				AtlasLoader.Instance.LoadAtlasForSprite(item.Icon, atlas =>
				{
					MainIcon.atlas = atlas;
					MainIcon.spriteName = item.Icon;
				});
			}

			// Only the first currency reward is shown. For XP the icon sprite is left as it
			// already is.
			if (item.CurrencyRewards.Count > 0)
			{
				RewardLabel.text = NumberFormatter.Format(item.CurrencyRewards[0].Amount);
				if (item.CurrencyRewards[0].Type != CurrencyType.Xp)
				{
					RewardIcon.spriteName = item.CurrencyRewards[0].Type.CurrencyIconName();
				}

				if (item.DisplayBaseCurrencyReward.Count > 0)
				{
					// The bonus is the integer percent gain over the display base. For example,
					// 1200 against a base of 1000 gives (200 * 100) / 1000 = 20. A base of 0 skips
					// the division and leaves the bonus at 0.
					var amountDifference = item.CurrencyRewards[0].Amount - item.DisplayBaseCurrencyReward[0].Amount;
					if (item.DisplayBaseCurrencyReward[0].Amount > 0)
					{
						percentBonus = (amountDifference * 100) / item.DisplayBaseCurrencyReward[0].Amount;
					}
				}
			}

			// A reward at or below the base gives zero or a negative percent, and the bonus label
			// is hidden.
			if (percentBonus > 0)
			{
				BonusLabel.gameObject.SetActive(true);
				BonusLabel.SetKey("IAP_EXTRA", NumberFormatter.Format(percentBonus));
			}
			else
			{
				BonusLabel.gameObject.SetActive(false);
			}

			var lootList = StaticLootCategory.GetFeaturedLootInCategory(item.LootCategoryGroupId);
			if (lootList.Count > 0)
			{
				var currentMaxHeightOfRow = 0;
				var currentRowOffset = 0;
				var rowWidth = 0;

				// Duplicate loot entries are merged by summing their quantities, so each distinct
				// loot gets one cell.
				var staticLootToQuantityMap = new DefaultDictionary<IStaticLoot, int>();

				foreach (var staticLoot in lootList)
				{
					staticLootToQuantityMap[staticLoot] += staticLoot.Quantity;
				}

				foreach (var pair in staticLootToQuantityMap)
				{
					var lootCell = NGUITools.AddChild(RewardTable.gameObject, IapLootCellPrefab);
					var lootCellView = lootCell.GetComponent<IapLootCellView>();
					lootCellView.Populate(pair.Key, pair.Value, item.LootCategoryGroupId);
					// Cells flow from left to right. The y value is negated so that each new row
					// sits lower.
					lootCellView.gameObject.SetXYPos(rowWidth, -currentRowOffset);

					// Row height tracks the tallest cell plus 10 of spacing, and x advances by
					// each cell's width plus 5.
					currentMaxHeightOfRow = Math.Max(currentMaxHeightOfRow, lootCellView.Widget.height + 10);
					rowWidth += lootCellView.Widget.width + 5;

					const int maxRowWidth = 400;
					// A row wraps only after placing the cell that crosses 400, so that cell stays
					// on the current row. For example, cells 180 wide land at x 0, 185 and 370,
					// and the row then ends at 555.
					if (rowWidth > maxRowWidth)
					{
						rowWidth = 0;
						currentRowOffset += currentMaxHeightOfRow;
						currentMaxHeightOfRow = 0;
					}
				}

				// The cell widget grows by the height of all rows, including the last unwrapped
				// one. If the final cell caused a wrap, currentMaxHeightOfRow is 0 and only the
				// offset counts.
				GetComponent<UIWidget>().height += currentRowOffset + currentMaxHeightOfRow;
			}
		}

		/// <summary>
		/// Receives the store product for this offer, enables purchasing and shows the store's
		/// formatted price.
		/// </summary>
		public void Verify(IIapProduct product)
		{
			this.IapProduct = product;
			Verified = true;
			this.BuyItemButton.enabled = true;
			this.PriceLabel.text = product.PriceFormatted;
		}

		protected override void Update()
		{
			if (LimitedBanner.activeSelf)
			{
				LimitedLabel.text = StaticIap.GetTimeRemaining();
			}
		}
	}
}
