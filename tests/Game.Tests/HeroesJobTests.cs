using System;
using System.Linq;
using Assets.scripts.mastermind.hol.profile;
using Assets.scripts.mastermind.hol.upgrade_evolve;
using mastermind.hol.gamedata.models;
using mastermind.hol.main;
using mastermind.hol.profile.heroprofile;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The heroes, inventory, equipment and upgrade jobs as the player runs them from the town:
	/// the heroes list, a hero's profile from its model, the inventory's items and materials,
	/// equip, sort, salvage and sell, the upgrade screen's enhance and evolve, and the suggested
	/// upgrade after a dungeon with the town's level-up unlock.
	/// </summary>
	public class HeroesJobTests : GameTestBase
	{
		private const string Town = "MainContext/WorldContainer/TownContext/TownView/";
		private const string Heroes = "MainContext/ContentContainer/HeroesContext/HeroesView/";
		private const string Profile = Heroes + "ProfileContainer/HeroProfileView/";
		private const string Upgrade = "MainContext/ContentContainer/UpgradeContext/UpgradeView/";
		private const string Back = "MainContext/NavContext/NavTopBarView/BackButtonWidget/Button";

		private static JObject ServerEquipment(JArray equipment, int uniqueId)
		{
			return equipment.OfType<JObject>().SingleOrDefault(x => (int)x["unique_id"] == uniqueId);
		}

		private void OpenKnightProfile(Action<JObject> change = null)
		{
			StartAs(change ?? (player => { }));
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			Tap(Town + "Buildings/Heroes");
			Engine.RunFor(3f);
			Tap(Town + "HeroMarkers/Hero1/Marker/knight");
		}

		/// <summary>
		/// Taps an inventory cell (an item or a material) of a grid by its object's name.
		/// </summary>
		private static void TapCell(string grid, string name)
		{
			Tap(grid + "/" + name + "/InventoryEventTrigger");
		}

		[Fact]
		public void HeroesListProfileEquipSortSalvageAndSell()
		{
			// The heroes' unique ids are not their static ids, as the server may number them.
			OpenKnightProfile(player =>
			{
				foreach (JToken hero in _server.State.List("player_hero_list", "heroes"))
					hero["unique_id"] = (int)hero["unique_id"] + 100;
			});
			Assert.Equal(4, GameObject.Find(Heroes).GetComponentsInChildren<PowerWidgetView>().Length);
			Assert.Equal("Damage 32", Label(Profile + "HeroProfileDetailsView/DamageLabel"));
			// The profile tab shows no inventory buttons, and no piece's buttons while none is selected.
			HeroProfileView view = GameObject.Find(Profile).GetComponent<HeroProfileView>();
			Assert.DoesNotContain(new[] { view.SortButton, view.UpgradeButton, view.EquipButton }, x => x.gameObject.activeInHierarchy);

			// The knight takes the steel sword from the inventory: the server's hero wears it, the
			// town model is rebuilt and the badge shows the new power. A piece tapped again is let go.
			GameObject knight = GameObject.Find(Town + "HeroMarkers/Hero1/Marker/knight");
			Tap(Profile + "EquipmentTab");
			TapCell(Profile + "Inventory/ScrollView/Grid", "inventory_knight_sword_2");
			TapCell(Profile + "Inventory/ScrollView/Grid", "inventory_knight_sword_2");
			Assert.False(view.UpgradeButton.gameObject.activeInHierarchy);
			TapCell(Profile + "Inventory/ScrollView/Grid", "inventory_knight_sword_2");
			Assert.Equal("Steel Sword", Label(Profile + "EquipmentViewContainer/EquipmentView/NameLabel"));
			Tap(Profile + "EquipmentViewContainer/EquipButton");
			Assert.Equal(new[] { 2, 3, 13 }, _server.State.List("player_hero_list", "heroes")[0]["equipment_ids"].Values<int>());
			Assert.True(knight == null);
			Assert.Equal(RemoteDataModel.Instance.GetPlayerHero(1).Power.ToString(), Label(Heroes + "PowerWidget(Clone)/PowerLabel"));

			// Sorted by level: the helm (10), the old sword (2), then the rest. The old sword,
			// salvaged, goes for gold.
			Tap(Profile + "SortButton");
			Tap(Popups + "InventorySortView_Container/InventorySortView(Clone)/EquipmentContainer/SortLevel");
			Tap(Popups + "InventorySortView_Container/InventorySortView(Clone)/EquipmentContainer/EquipmentCloseButton");
			Transform grid = GameObject.Find(Profile + "Inventory/ScrollView/Grid").transform;
			Assert.Equal(new[] { "inventory_knight_helm_1", "inventory_knight_sword_1" }, new[] { grid.GetChild(0).name, grid.GetChild(1).name });
			long gold = (long)_server.State.Player["soft_currency"];
			TapCell(Profile + "Inventory/ScrollView/Grid", "inventory_knight_sword_1");
			Tap(Profile + "EquipmentViewContainer/EquipmentView/UITable/SellButton(Clone)");
			Tap(Popups + "SalvageConfirm_Container/SalvageConfirmPopupView(Clone)/SellButton");
			Assert.Null(ServerEquipment(_server.State.List("player_equipment_list", "equipment"), 1));
			Assert.Equal(gold + 150, (long)_server.State.Player["soft_currency"]);
			Assert.Null(GameObject.Find(Profile + "Inventory/ScrollView/Grid/inventory_knight_sword_1"));

			// A material: its details, then one sold for its enhance xp in gold.
			Tap(Profile + "MaterialsTab");
			TapCell(Profile + "Inventory/ScrollView/Grid", "inventory_iron_ore");
			Assert.Equal("Iron Ore", Label(Profile + "MaterialViewContainer/MaterialView/NameLabel"));
			Tap(Profile + "MaterialViewContainer/MaterialView/SellButton");
			Assert.Equal(11, (int)_server.State.List("player_item_list", "items")[0]["quantity"]);
			Assert.Equal(gold + 200, RemoteDataModel.Instance.Player.SoftCurrency);
			Assert.Equal("x11", Label(Profile + "Inventory/ScrollView/Grid/inventory_iron_ore/PowerLabel"));
		}

		[Fact]
		public void UpgradeEvolvesTheWornHelmAndEnhancesTheSwordWithThePreviewsCost()
		{
			// A second Iron Sword, unworn: the enhance finds its piece again by the unique id it sent.
			OpenKnightProfile(player =>
			{
				JArray equipment = _server.State.List("player_equipment_list", "equipment");
				JObject copy = (JObject)equipment[0].DeepClone();
				copy["unique_id"] = 99;
				equipment.Add(copy);
			});

			// The worn helm is at its max level: the upgrade screen opens on evolve. Its material
			// cell tells how to get arcane dust, and the evolved helm is compared before evolving.
			Tap(Profile + "HeroProfileDetailsView/inventory_knight_helm_1/InventoryEventTrigger");
			Tap(Profile + "EquipmentViewContainer/UpgradeButton");
			Assert.True(GameObject.Find(Upgrade + "EvolveToggle").GetComponent<UIToggle>().value);
			Tap(Upgrade + "UpgradeEvolveView/EvolveContentContainer/EvolveMaterialGrid/EvolveMaterialCellView(Clone)/HowToGetBtn");
			Assert.Equal(3, GameObject.Find(Popups + "HowToGet_Container/HowToGetView(Clone)/ScrollView/Table").transform.childCount);
			Tap(Popups + "HowToGet_Container/HowToGetView(Clone)/CloseButton");
			Tap(Upgrade + "UpgradeEvolveView/UpgradeEvolveEquipmentView/InfoButton");
			Assert.Equal("Steel Helm", Label(Popups + "Equipment_Container/EquipmentPopupView(Clone)/EquipmentView/NameLabel"));
			Tap(Popups + "Equipment_Container/EquipmentPopupView(Clone)/CloseButton");

			long gold = (long)_server.State.Player["soft_currency"];
			GameObject knight = GameObject.Find(Town + "HeroMarkers/Hero1/Marker/knight");
			Tap(Upgrade + "UpgradeEvolveView/EvolveContentContainer/EvolveButton");
			JObject helm = ServerEquipment(_server.State.List("player_equipment_list", "equipment"), 3);
			Assert.Equal(1113, (int)helm["static_id"]);
			Assert.Equal(gold - 500, (long)_server.State.Player["soft_currency"]);
			Assert.Equal(7, (int)_server.State.List("player_item_list", "items")[0]["quantity"]);
			Assert.NotNull(GameObject.Find(Upgrade + "UpgradeEvolveView/EvolveFullyEvolved"));
			Assert.True(knight == null);

			// Back in the profile, the sword enhances with two iron ores: the preview's cost is what
			// the server takes. A fourth arcane dust of three is refused with the code's error.
			Tap(Back);
			Tap(Profile + "HeroProfileDetailsView/inventory_knight_sword_1/InventoryEventTrigger");
			Tap(Profile + "EquipmentViewContainer/UpgradeButton");
			const string Materials = Upgrade + "UpgradeEnhanceView/Inventory/ScrollView/Grid";
			TapCell(Materials, "inventory_iron_ore");
			TapCell(Materials, "inventory_iron_ore");
			Assert.Equal("100", Label(Upgrade + "UpgradeEnhanceView/EnhanceButtonLabel"));
			Tap(Upgrade + "UpgradeEnhanceView/MainItem/InfoButton");
			Assert.Equal("+100 xp", Label(Popups + "Equipment_Container/EquipmentPopupView(Clone)/EquipmentView/XPDiffLabel"));
			Tap(Popups + "Equipment_Container/EquipmentPopupView(Clone)/CloseButton");
			gold = (long)_server.State.Player["soft_currency"];
			Tap(Upgrade + "UpgradeEnhanceView/EnhanceButton");
			Assert.Equal(200, (int)ServerEquipment(_server.State.List("player_equipment_list", "equipment"), 1)["xp"]);
			Assert.Equal(gold - 100, RemoteDataModel.Instance.Player.SoftCurrency);
			Assert.Equal("100 / 150", Label(Upgrade + "UpgradeEnhanceView/MainItem/XpLabel"));
			// The selection is cleared: the ore's cell counts what is left, not the chosen two.
			Assert.Equal("x5", Label(Materials + "/inventory_iron_ore/PowerLabel"));

			for (int i = 0; i < 4; i++)
			{
				TapCell(Materials, "inventory_arcane_dust");
			}
			Assert.Equal("You have no more of that material.", Label(Popups + "Error_Container/ErrorPopup(Clone)/BodyLabel"));
			Tap(Popups + "Error_Container/ErrorPopup(Clone)/OkayButton");

			// A way to get iron ore leads to its dungeon on the world map.
			Tap(Upgrade + "EvolveToggle");
			Tap(Upgrade + "UpgradeEvolveView/EvolveContentContainer/EvolveMaterialGrid/EvolveMaterialCellView(Clone)/HowToGetBtn");
			Tap(Popups + "HowToGet_Container/HowToGetView(Clone)/ScrollView/Table/HowToGetCellView(Clone)/Button");
			Assert.NotNull(GameObject.Find("MainContext/WorldContainer/WorldmapContext"));
		}

		[Fact]
		public void LevelUpInADungeonUnlocksATownObjectAndTheRewardsUpgradeOpensTheBestItemToEnhance()
		{
			// The road's goblin archer drops a Plain Mace, which can evolve.
			Start(staticSql: "INSERT INTO loot_category (id, name, display_name, group_id, loot_id, is_featured) VALUES (3120, 'group36_loot3008', NULL, 36, 3008, 0); UPDATE monster SET loot_category_group_id = '[{\"value\":36}]' WHERE id = 7002;");
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			GameObject personalBoss = GameObject.Find(Town + "Buildings").transform.Find("PersonalBoss").gameObject;
			Assert.False(personalBoss.activeSelf);
			_server.State.Player["level"] = 8;
			_server.State.Player["xp_for_level"] = 299;

			const string WorldMap = "MainContext/WorldContainer/WorldmapContext/";
			Tap(Town + "Buildings/Pve");
			Tap(WorldMap + "WorldMapNodeContainer/WorldMapActNodeView(Clone)/act1");
			Tap(WorldMap + "WorldMapNodeContainer/WorldMapNormalNodeView(Clone)/forest_road");
			Tap(WorldMap + "PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/EnterDungeonButton");
			Tap("MainContext/BattleContext/UIRoot/BattleStartView/AutoBattleButton");
			Assert.True(RunUntil(() => GameObject.Find(Popups + "LevelUpView_Container/LevelUpView(Clone)/CloseButton") != null, 180f));
			Tap(Popups + "LevelUpView_Container/LevelUpView(Clone)/CloseButton");

			// The cleric owns a Plain Mace, so the dropped one is salvaged: its crate shows the stat
			// boost and the items its evolve requires, and the owned mace takes the boost.
			const string Reward = Popups + "Reward_Container/RewardPopupView(Clone)/";
			const string Crate = Reward + "CrateTable/CrateViewPrefab(Clone)/";
			Assert.True(RunUntil(() => GameObject.Find(Crate + "DuplicateLabel") != null, 30f));
			Assert.Equal("Duplicate!", Label(Crate + "DuplicateLabel"));
			Assert.Equal("Stats +5%", Label(Crate + "StatBoostLabel"));
			Assert.Equal("x5", Label(Crate + "DualLootTable/DualLootContainerLeft/LootQuantityLabel"));
			JObject owned = _server.State.List("player_equipment_list", "equipment").OfType<JObject>().Single(x => (int)x["static_id"] == 1031);
			Assert.Equal(0.05, (double)owned["stat_boost"], 5);

			// A reward's cell opens the material's details.
			Tap(Crate + "DualLootTable/DualLootContainerRight/LootButton");
			Engine.RunFor(2f);
			Assert.Equal("Arcane Dust", Label(Popups + "Material_Container/MaterialPopupView(Clone)/MaterialView/NameLabel"));
			Tap(Popups + "Material_Container/MaterialPopupView(Clone)/CloseButton");

			// Upgrade: the heroes screen opens on the worn item of most power below its max level,
			// the cleric's mace; the town kept from before the dungeon shows the level 9 boss.
			Tap(Reward + "UpgradeButton");
			Assert.True(RunUntil(() => GameObject.Find(Profile + "EquipmentViewContainer/EquipmentView/NameLabel") != null, 30f));
			Assert.Equal("Plain Mace", Label(Profile + "EquipmentViewContainer/EquipmentView/NameLabel"));
			Assert.Equal("Healing 14", Label(Profile + "HeroProfileDetailsView/HealingLabel"));
			Assert.True(personalBoss != null && personalBoss.activeInHierarchy);

			// The owned mace opens on the upgrade screen; its evolve tab shows the affix its evolve unlocks.
			var mace = RemoteDataModel.Instance.PlayerEquipmentList.GetEquipments(x => x.StaticId == 1031).Single();
			Signal<LoadUpgradeSignal>().Dispatch(mace, false);
			Engine.RunFor(3f);
			Tap(Upgrade + "EvolveToggle");
			UILabel unlocked = GameObject.Find(Upgrade + "UpgradeEvolveView").GetComponent<UpgradeEvolveView>().UpgradeEvolveEquipmentView.UnlockedAffixLabel;
			Assert.True(unlocked.gameObject.activeSelf && unlocked.text.Length > 0);
		}

		[Fact]
		public void TheChiefsDropBeatsTheMagesStaffAndIsEquippedFromItsPopupAndItsRewardCell()
		{
			Start();
			// The hall cleared before offers the auto battle.
			_server.State.List("player_dungeon_list", "completed_dungeons").Merge(new JArray(5002, 5003, 5004));
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");

			const string WorldMap = "MainContext/WorldContainer/WorldmapContext/";
			Tap(Town + "Buildings/Pve");
			Tap(WorldMap + "WorldMapNodeContainer/WorldMapActNodeView(Clone)/act1");
			Tap("chieftains_hall");
			Tap(WorldMap + "PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/EnterDungeonButton");
			Tap("MainContext/BattleContext/UIRoot/BattleStartView/AutoBattleButton");

			// The chief, the run's seventh monster, drops the seventh of its loots in turn: the uncommon
			// staff beats the mage's, so the popup offers it (its mediator comes a frame after it).
			const string EquipNew = Popups + "EquipNewLoot_Container/EquipNewLootPopupView(Clone)/";
			Assert.True(RunUntil(() => GameObject.Find(EquipNew + "EquipButton") != null, 300f));
			Engine.Step();
			Assert.Equal("Blessed Staff", Label(EquipNew + "EquipmentLabel"));
			JObject staff = _server.State.List("player_equipment_list", "equipment").OfType<JObject>().Single(x => (int)x["static_id"] == 1141);
			Tap(EquipNew + "EquipButton");
			Assert.Contains((int)staff["unique_id"], _server.State.List("player_hero_list", "heroes")[3]["equipment_ids"].Values<int>());
			Assert.Null(GameObject.Find(EquipNew));

			// The chief tracks its health, so the popup lists each hero's damage by name.
			Assert.StartsWith("Knight: ", GameObject.Find(Popups + "Reward_Container/RewardPopupView(Clone)/DamageView/DamageTable").GetComponentsInChildren<UILabel>().First().text);

			// Its reward cell opens the staff's details.
			Tap(Popups + "Reward_Container/RewardPopupView(Clone)/CrateTable/CrateViewPrefab(Clone)/LootContainer/LootButton");
			Assert.Equal("Blessed Staff", Label(Popups + "Equipment_Container/EquipmentPopupView(Clone)/EquipmentView/NameLabel"));
		}
	}
}
