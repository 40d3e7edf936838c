using System.Linq;
using mastermind.hol.gamedata.models;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The world map, dungeon and limited dungeon jobs as the player runs them from the town.
	/// </summary>
	public class WorldMapJobTests : GameTestBase
	{
		private const string WorldMap = "MainContext/WorldContainer/WorldmapContext/";
		private const string Panel = WorldMap + "PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/";
		private const string ErrorPopup = Popups + "Error_Container/ErrorPopup(Clone)/";
		private const string LootView = Popups + "LootView_Container/LootView(Clone)/";

		private static string Label(string path)
		{
			Assert.True(RunUntil(() => GameObject.Find(path) != null, 30f), "no " + path);
			return GameObject.Find(path).GetComponent<UILabel>().text;
		}

		private void OpenForestRoad()
		{
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Pve");
			Tap("act1");
			Tap("forest_road");
		}

		[Fact]
		public void ActsDifficultyLootMultiplierPossibleLootAndTheUpgradePrompt()
		{
			StartToHome();
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Pve");

			// The second act waits for the chieftain's hall.
			Tap("act2");
			Assert.Equal("Clear the dungeons before it to open this act.", Label(ErrorPopup + "BodyLabel"));
			Tap(ErrorPopup + "OkayButton");
			Tap("act1");
			Tap("forest_road");

			// The cleared normal road offers the loot multiplier; two times costs gems.
			Assert.Equal("Rewards", Label(Panel + "RewardLabel").Trim());
			Tap(Panel + "LootMultiplierStepper/RightArrowButton");
			Assert.Equal("2x Rewards", Label(Panel + "RewardLabel"));
			Assert.Null(GameObject.Find(Panel + "EnterDungeonButton"));
			Assert.Equal("20", Label(Panel + "EnterDungeonHardCurrencyCostLabel"));

			// The chest opens the possible loot (a popup closes the panel).
			UICamera.SimulateTap(GameObject.Find(Panel + "RewardsTable").transform.GetChild(2).Find("RewardButton").gameObject);
			Assert.True(RunUntil(() => GameObject.Find(LootView + "ScrollView/Grid") != null, 5f));
			Assert.True(GameObject.Find(LootView + "ScrollView/Grid").transform.childCount > 0);
			Tap(LootView + "CloseButton");
			Tap("forest_road");

			// The hard road is far above the heroes' power: entering asks to upgrade first.
			Tap(Panel + "DifficultyRightButton");
			Assert.Equal("Hard", Label(Panel + "DifficultyLabel"));
			Assert.Null(GameObject.Find(Panel + "DifficultyRightButton"));
			Tap(Panel + "EnterDungeonButton");
			Tap(Popups + "UpgradeEquipmentPrompt_Container/UpgradeEquipmentPrompt(Clone)/ConfirmButton");
			Assert.Null(GameObject.Find(Popups + "UpgradeEquipmentPrompt_Container"));
			Assert.Empty(_server.State.List("player_dungeon_list", "dungeons"));
		}
	}
}
