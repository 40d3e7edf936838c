/*
 * Fills one loot cell of an IAP offer from a static loot entry and its merged quantity. Equipment
 * and item rewards are looked up in static data by RewardId, and their icon atlas loads
 * asynchronously. Their label shows the formatted quantity followed by the singular or plural
 * name. Currency loot uses the points-currency icon and the loot's own display name.
 */
using System;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.loot;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.iap.prefabs
{
	public class IapLootCellView : View
	{
		public IapLootCellView() : base() { }

		[SerializeField] public UIButton LootButton;
		[SerializeField] public UILabel LootLabel;
		[SerializeField] public UISprite LootIcon;
		[SerializeField] public UIWidget Widget;

		public IStaticLoot Loot;

		public int FeaturedLootGroupId;

		public void Populate(IStaticLoot loot, int quantity, int featuredLootGroupId)
		{
			FeaturedLootGroupId = featuredLootGroupId;

			Loot = loot;
			// The icon is cleared so nothing shows until the atlas callback assigns a sprite. Loot
			// types other than the three handled below leave it empty.
			LootIcon.spriteName = null;

			if (loot.Type == LootType.Equipment)
			{
				IStaticEquipment equipment = StaticDataModel.Instance.Get<IStaticEquipment>(loot.RewardId);

				AtlasLoader.Instance.LoadAtlasForSprite(equipment.Icon, atlas =>
				{
					LootIcon.atlas = atlas;
					LootIcon.spriteName = equipment.Icon;
				});

				// The plural name is used only for quantities above 1. For example, quantity 3
				// shows the formatted "3" followed by the plural name.
				LootLabel.SetKey("{0} {1}", NumberFormatter.Format(quantity), quantity > 1 ? equipment.PluralDisplayName : equipment.DisplayName);
			}
			else if (loot.Type == LootType.Item)
			{
				IStaticItem crateItem = StaticDataModel.Instance.Get<IStaticItem>(loot.RewardId);

				AtlasLoader.Instance.LoadAtlasForSprite(crateItem.DisplayIcon, atlas =>
				{
					LootIcon.atlas = atlas;
					LootIcon.spriteName = crateItem.DisplayIcon;
				});

				LootLabel.SetKey("{0} {1}", NumberFormatter.Format(quantity), quantity > 1 ? crateItem.PluralDisplayName : crateItem.DisplayName);
			}
			else if (loot.Type == LootType.Currency)
			{
				// Currency loot always shows the points-currency icon, and its label ignores the
				// quantity passed in.
				LootIcon.spriteName = CurrencyIconMapping.CurrencyIconName(CurrencyType.PointsCurrency);
				LootLabel.SetKey(loot.DisplayName);
			}
		}
	}
}
