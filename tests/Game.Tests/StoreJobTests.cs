/*
 * UI-level tests of the store flows. Each test starts the game through the base class, drives it
 * with simulated taps and signals, and checks two sides: the client's RemoteDataModel and the test
 * server's saved player state. Every tap is followed by a fixed run of engine time, so requests,
 * responses and popups settle before the next assertion. Store cells are located by their buy
 * buttons, which are named after their items, so the tests do not depend on list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.scripts.mastermind.hol.common.commands;
using Assets.scripts.mastermind.hol.iap.prefabs;
using Assets.scripts.mastermind.hol.net.player;
using Assets.scripts.mastermind.hol.store;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.error;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.main;
using mastermind.hol.store;
using Prime31;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The store jobs as the player runs them: the store from the bottom bar and from a deep link,
	/// its tabs and their top bars, gem items and the VIP ticket, a dungeon item and its loot, the
	/// guild store and restock, and the gem store against the billing stand-in.
	/// </summary>
	public class StoreJobTests : GameTestBase
	{
		/// <summary>
		/// Path prefixes for GameObject.Find. The "(Clone)" parts match Unity's naming of objects
		/// instantiated from prefabs, so these paths find popups only while they are open.
		/// </summary>
		private const string Store = "MainContext/ContentContainer/StoreContext/StoreView/";
		private const string TopBar = "MainContext/NavContext/NavTopBarView/";
		private const string AmountSelector = Popups + "StoreAmountSelector_Container/PurchaseAmountSelector(Clone)/";
		private const string PurchaseDungeon = Popups + "PurchaseDungeonPopupView_Container/PurchaseDungeonPopupView(Clone)/";
		private const string ErrorBody = Popups + "Error_Container/ErrorPopup(Clone)/BodyLabel";
		private const string Iap = Popups + "Iap_Container/IapPopup(Clone)/";

		[Fact]
		public void GemItemsAndTheVipTicketAreBoughtUntilTooFewGemsAreLeft()
		{
			StartToHome();
			Tap("MainContext/NavContext/NavBottomBarView/StoreButton");
			// Opening the store on its gem tab puts the hard-currency widget at y 0 and the
			// personal guild widget at y 100.
			Assert.Equal(0f, GameObject.Find(TopBar + "HardCurrencyWidget").transform.localPosition.y);
			Assert.Equal(100f, GameObject.Find(TopBar + "PersonalGuildWidget").transform.localPosition.y);
			// Without a guild there is no restock tab, and its list does not show.
			Assert.Null(GameObject.Find(Store + "GuildRestockScrollView"));

			// The VIP popup's activate: the ticket is bought as a gem item and the player is VIP.
			Signal<BuyItemSelectorSignal>().Dispatch(StaticDataModel.Instance.Get<IStaticItem>(2101));
			Engine.RunFor(1f);
			// The duration label appears only in the selector for this item, which tells it apart
			// from an ordinary gem item.
			Assert.NotNull(GameObject.Find(AmountSelector + "DurationLabel"));
			Tap(AmountSelector + "GemBuyButton");
			Assert.True(RemoteDataModel.Instance.Player.IsVip());

			Tap(BuyButton("GemStoreScrollView", "arcane_dust"));
			Assert.Equal("5", Label(AmountSelector + "GemBuyButton/Cost"));
			Tap(AmountSelector + "GemBuyButton");
			Assert.Null(GameObject.Find(AmountSelector));
			// 120 starting gems, less 30 for the ticket and 5 for one arcane dust, leaves 85.
			Assert.Equal(120 - 30 - 5, (long)_server.State.Player["hard_currency"]);
			Assert.Equal(4, RemoteDataModel.Instance.PlayerItemList.Items.Single(x => x.StaticId == 2002).Quantity);

			// The first chest takes the balance from 85 to 35. The second try then errors before
			// any selector opens, and the balance stays at 35.
			Tap(BuyButton("GemStoreScrollView", "treasure_chest"));
			Tap(AmountSelector + "GemBuyButton");
			Tap(BuyButton("GemStoreScrollView", "treasure_chest"));
			Assert.Equal("You do not have enough gems.", Label(ErrorBody));
			Assert.Null(GameObject.Find(AmountSelector));
			Assert.Equal(35, (long)_server.State.Player["hard_currency"]);
		}

		[Fact]
		public void DeepLinkedDungeonItemShowsItsLootAndIsBoughtIntoItsMap()
		{
			StartAs(player => player["level"] = 6);
			// A deep link to store item 5201 opens the store on the gems tab. No tap runs the
			// engine here, so it is run for three seconds.
			Signal<DeepLinkButtonSignal>().Dispatch(ButtonFunction.StoreItem, 5201);
			Engine.RunFor(3f);
			Assert.True(GameObject.Find(Store + "TabGrid/GemsTab").GetComponent<UIToggle>().value);

			Tap(BuyButton("GemStoreScrollView", "treasure_vault_key"));
			Tap(PurchaseDungeon + "ViewRewardsButton");
			var loot = GameObject.Find(Popups + "LootView_Container/LootView(Clone)/ScrollView/Grid").GetComponentsInChildren<LootCellView>();
			// The loot popup lists its cells in this order. The second cell, Iron Sword, opens the
			// equipment popup.
			Assert.Equal(new[] { "Arcane Dust", "Iron Sword", "Iron Bow", "Plain Mace", "Plain Staff" }, loot.Select(x => x.LootNameLabel.text));
			Tap(loot[1].gameObject);
			Assert.Equal("Iron Sword", Label(Popups + "Equipment_Container/EquipmentPopupView(Clone)/EquipmentView/NameLabel"));
			Tap(Popups + "Equipment_Container/EquipmentPopupView(Clone)/CloseButton");
			Tap(Popups + "LootView_Container/LootView(Clone)/CloseButton");

			Tap(PurchaseDungeon + "HardCurrencyButton");
			// Buying with gems leaves 80 gems, and the client records 5201 as the purchased
			// dungeon group.
			Assert.Equal(80, (long)_server.State.Player["hard_currency"]);
			Assert.Equal(5201, RemoteDataModel.Instance.PlayerDungeonList.PurchaseDungeonInfo.GroupId);
			// RunUntil polls the condition while running the engine, for up to 10 seconds. It
			// returns false if the limited world map never appears.
			Assert.True(RunUntil(() => GameObject.Find("MainContext/WorldContainer/WorldmapLimitedContext") != null, 10f));

			// The vault's dungeon panel opens on it (at its first loot multiplier), and its node counts down the vault's day.
			Engine.RunFor(3f);
			Assert.Equal("200", Label("MainContext/WorldContainer/WorldmapLimitedContext/PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/RecommendedDifficultyLabel"));
			// The vault's node is found by its "Label" text. Its sibling TimeLeftLabel must read
			// as hh:mm:ss.
			Assert.Matches(@"^\d\d:\d\d:\d\d$", GameObject.Find("MainContext/WorldContainer/WorldmapLimitedContext/WorldMapLimitedNodeContainer").GetComponentsInChildren<UILabel>()
				.Single(x => x.name == "Label" && x.text == "Treasure Vault").transform.parent.Find("TimeLeftLabel").GetComponent<UILabel>().text);
			Tap("MainContext/WorldContainer/WorldmapLimitedContext/PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/EnterDungeonButton");
			Assert.True(RunUntil(() => GameObject.Find("MainContext/BattleContext/BattleContainer/knight_1") != null, 30f));
		}

		[Fact]
		public void GuildStoreItemIsBoughtAndRestockRaisesItsRank()
		{
			// The seeded player is changed before startup: a guild, 50 guild points and level 6,
			// which the guild store needs.
			StartAs(player =>
			{
				player["guild_id"] = "g-3001";
				player["personal_guild_currency"] = 50;
				player["level"] = 6;
			});
			Tap("MainContext/NavContext/NavBottomBarView/StoreButton");

			Tap(Store + "TabGrid/PointsTabEnd");
			Assert.Equal(0f, GameObject.Find(TopBar + "PersonalGuildWidget").transform.localPosition.y);
			Assert.Equal(500, RemoteDataModel.Instance.GuildStore.GuildRestockCurrency);
			Tap(BuyButton("GuildStoreScrollView", "guild_elixir"));
			Tap(AmountSelector + "GuildItemButton");
			// One elixir takes the points from 50 to 30. A second leaves 10, so the third try
			// fails with the guild-points error.
			Assert.Equal(30, (long)_server.State.Player["personal_guild_currency"]);
			Assert.Equal(1, RemoteDataModel.Instance.PlayerItemList.Items.Single(x => x.StaticId == 2201).Quantity);
			Tap(BuyButton("GuildStoreScrollView", "guild_elixir"));
			Tap(AmountSelector + "GuildItemButton");
			Tap(BuyButton("GuildStoreScrollView", "guild_elixir"));
			Assert.Equal("You do not have enough guild points.", Label(ErrorBody));

			// A member who may restock (the guild's member list, as the guild screen loads it) gets the restock tab.
			RemoteDataModel.Instance.PopulateModel(new List<IRemoteModel> { new Guild { Members = new List<GuildMember> { new GuildMember { MemberId = "p-1001", Permissions = new List<string> { "guild_store_restock" } } } } });
			Tap(Store + "TabGrid/RestockTab");
			Assert.Equal(0f, GameObject.Find(TopBar + "GuildRestockWidget").transform.localPosition.y);
			var cell = GameObject.Find(Store + "GuildRestockScrollView").GetComponentsInChildren<StoreCellViewBase>().Single(x => x.Item.Id == 2201);
			Assert.Equal("25% cheaper at the next level", cell.StoreCellCommon.DescriptionLabel.text);
			Tap(cell.StoreCellCommon.MoreInfoButton.gameObject);
			Assert.Equal(new[] { "Level 1: 10 supplies", "Level 2: 8 supplies" }, GameObject.Find(Popups + "ItemEnchantDetailsView_Container/ItemEnchantDetailsView(Clone)/Table").GetComponentsInChildren<UILabel>().Select(x => x.text));
			Tap(Popups + "ItemEnchantDetailsView_Container/ItemEnchantDetailsView(Clone)/CloseButton");

			Tap(cell.StoreCellCommon.BuyItemButton.gameObject);
			Tap(Popups + "GuildUpgradeItemRank_Container/GuildUpgradeItemView(Clone)/BuyButton");
			// Raising item 2201's rank spends 100 restock currency, from 500 to 400. The rank,
			// read against GuildStore.PlayerItemRanks, becomes 2, and a second upgrade tap ends in
			// an error popup.
			Assert.Equal(400, RemoteDataModel.Instance.GuildStore.GuildRestockCurrency);
			Assert.Equal(2, StaticDataModel.Instance.Get<IStaticItem>(2201).GetUpgradeRank(GuildStore.PlayerItemRanks));
			Tap(cell.StoreCellCommon.BuyItemButton.gameObject);
			Assert.NotNull(GameObject.Find(Popups + "Error_Container/ErrorPopup(Clone)"));
			Tap(Popups + "Error_Container/ErrorPopup(Clone)/OkayButton");

			// The guild's dungeon is bought with restock currency, and the player goes to it.
			Tap(BuyButton("GuildRestockScrollView", "guild_vault_key"));
			Tap(PurchaseDungeon + "GuildRestockButton");
			// The guild vault key takes restock currency from 400 to 200 and records group 5202 in
			// the guild store.
			Assert.Equal(200, RemoteDataModel.Instance.GuildStore.GuildRestockCurrency);
			Assert.Equal(5202, RemoteDataModel.Instance.GuildStore.PurchaseDungeonInfo.GroupId);
			Assert.True(RunUntil(() => GameObject.Find("MainContext/WorldContainer/WorldmapLimitedContext") != null, 10f));
		}

		[Fact]
		public void GemStoreVerifiesItsProductsAndGrantsOnlyAnApprovedPurchase()
		{
			StartToHome();
			Tap(TopBar + "HardCurrencyWidget/PlusButton");
			var cells = GameObject.Find(Iap + "ScrollViewParent/ScrollView/ScrollContent").GetComponentsInChildren<IapCellView>();
			Assert.Equal(new[] { "Pouch of gems", "Chest of gems", "Starter bundle" }, cells.Select(x => x.NameLabel.text));
			// All buy buttons start enabled, which shows every product was verified against the
			// billing.
			Assert.True(cells.All(x => x.BuyItemButton.enabled));
			Assert.Equal("icon_gem_small", cells[0].RewardIcon.spriteName);
			Assert.Equal(new[] { "1 Plain Staff", "1 Arcane Dust" }, cells[2].GetComponentsInChildren<IapLootCellView>().Select(x => x.LootLabel.text));

			// From the start the billing answers unpaid: nothing is granted.
			Tap(cells[2].BuyItemButton.gameObject);
			Assert.NotNull(GameObject.Find(Popups + "Error_Container/ErrorPopup(Clone)"));
			Assert.Equal(120, (long)_server.State.Player["hard_currency"]);

			// Only the next purchase is approved. The cells are looked up again because the list
			// is rebuilt, which the NotSame check further down confirms.
			GoogleIAB.ApproveNextPurchaseForTest();
			cells = GameObject.Find(Iap + "ScrollViewParent/ScrollView/ScrollContent").GetComponentsInChildren<IapCellView>();
			Tap(cells[2].BuyItemButton.gameObject);
			// The bundle adds 300 gems, 120 to 420, and the server and the client agree on the new
			// total.
			Assert.Equal(420, (long)_server.State.Player["hard_currency"]);
			Assert.Equal(420, RemoteDataModel.Instance.Player.HardCurrency);
			// The mage owns a Plain Staff, so the bundle's is salvaged into it.
			Assert.Equal(0.05f, RemoteDataModel.Instance.PlayerEquipmentList.Equipment.Single(x => x.StaticId == 1041).StatBoost, 3);
			Assert.NotSame(cells[0], GameObject.Find(Iap + "ScrollViewParent/ScrollView/ScrollContent").GetComponentsInChildren<IapCellView>()[0]);

			// A receipt the billing did not sign is refused, and nothing is granted.
			string refused = null;
			// The receipt is base64 of plain JSON. Its signature is "forged", which the billing
			// never produced.
			string receipt = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"orderId\":\"forged.1\",\"productId\":\"hol.starter_bundle\",\"purchaseState\":0}"));
			// The callback keeps only the error code. RunUntil waits until the code is set, then
			// the server's code is checked and the balance must still be 420.
			new PlayerValidatePurchaseGoogle((success, retry, code) => refused = code, 9003, receipt, "forged").StartRequest();
			Assert.True(RunUntil(() => refused != null, 10f));
			Assert.Equal("IAP_RECEIPT_VALUE_MISMATCH", refused);
			Assert.Equal(420, (long)_server.State.Player["hard_currency"]);
		}

		[Fact]
		public void GemStoreShowsItsDisabledTextWhenTheGamePropTurnsItOff()
		{
			// The statement runs against the static data before startup and sets game prop 51,
			// disable_iap, to '1'. The popup must then show its disabled label and no cells.
			Start(staticSql: "INSERT OR REPLACE INTO game_prop (id, name, display_name, value) VALUES (51, 'disable_iap', NULL, '1');");
			Assert.True(RunUntilStartupComplete());
			Tap(TopBar + "HardCurrencyWidget/PlusButton");
			Assert.NotNull(GameObject.Find(Iap + "DisabledLabel"));
			Assert.Empty(GameObject.Find(Iap + "ScrollViewParent/ScrollView/ScrollContent").GetComponentsInChildren<IapCellView>());
		}

		/// <summary>
		/// The buy button of an item's cell in a store tab (each cell names it after its item).
		/// </summary>
		private static GameObject BuyButton(string scrollView, string itemName)
		{
			// Single throws unless exactly one cell in the scroll view has a button named "store_"
			// plus the item name, so a missing or duplicated item fails the test here.
			return GameObject.Find(Store + scrollView).GetComponentsInChildren<StoreCellViewBase>()
				.Select(x => x.StoreCellCommon.BuyItemButton.gameObject).Single(x => x.name == "store_" + itemName);
		}

		private static void Tap(GameObject go)
		{
			// A fixed three seconds of engine time lets the tap's requests and popups finish
			// before the caller checks them.
			UICamera.SimulateTap(go);
			Engine.RunFor(3f);
		}
	}
}
