/*
 * Opens a detail popup when a loot cell inside an IAP offer is clicked. Equipment loot is turned
 * into a PlayerEquipment and shown with the loot view configuration. Item loot is looked up in
 * static data by its reward id and shown as an item popup. Clicks on other loot types, such as
 * currency, do nothing.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using strange.extensions.mediation.impl;
using mastermind.hol.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.models.equipment;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.iap.prefabs
{
	public class IapLootCellMediator : Mediator
	{
		/* Signals */
		[Inject] public IapLootCellView View { get; set; }
		[Inject] public IPopupManager PopupManager { get; set; }

		public override void OnRegister()
		{
			// The listener is added on register and removed on remove, tying it to the mediator's
			// lifetime.
			EventDelegate.Add(View.LootButton.onClick, OnLootButtonClick);
		}

		public override void OnRemove()
		{
			EventDelegate.Remove(View.LootButton.onClick, OnLootButtonClick);
		}

		private void OnLootButtonClick()
		{
			if (View.Loot.Type == LootType.Equipment)
			{
				var equipment = PlayerEquipment.CreateFromStaticLoot(View.Loot);
				PopupManager.LoadEquipmentPopup(equipment, null, EquipmentViewConfig.LootViewConfig);
			}
			else if (View.Loot.Type == LootType.Item)
			{
				var crateItem = StaticDataModel.Instance.Get<IStaticItem>(View.Loot.RewardId);
				PopupManager.LoadItemPopup(crateItem);
			}
		}
	}
}
