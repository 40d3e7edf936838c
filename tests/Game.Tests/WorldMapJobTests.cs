using System.Linq;
using GameServerStandIn;
using mastermind.hol.battlesim.model;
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
		private const string Battle = "MainContext/BattleContext/UIRoot/";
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

		[Fact]
		public void FinishingACooldownAndResettingAttemptsTakeGemsUntilTheResetsRunOut()
		{
			Start();
			long now = (long)PlayerState.Now;
			JArray infos = _server.State.List("player_dungeon_list", "cooldown_info");
			infos.Add(new JObject { ["group_id"] = 17002, ["cooldown_end_time"] = now + 3000, ["recurrence_end_time"] = now + 3600, ["num_attempted"] = 1, ["num_resets"] = 0 });
			_server.State.List("player_dungeon_list", "completed_dungeons").Add(17003);
			infos.Add(new JObject { ["group_id"] = 17003, ["cooldown_end_time"] = 0, ["recurrence_end_time"] = now + 3600, ["num_attempted"] = 1, ["num_resets"] = 0 });
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Pve");
			Tap("act1");

			Tap("forest_shrine");
			Tap(Panel + "FinishCooldownHardCurrencyButton");
			Assert.Equal(110, _server.State.Currency("hard_currency"));
			Assert.Equal(0, (long)infos[0]["cooldown_end_time"]);
			Assert.NotNull(GameObject.Find(Panel + "EnterDungeonButton"));

			Tap("watch_tower");
			Tap(Panel + "AddAttemptsHardCurrencyButton");
			Tap(Popups + "AddDungeonAttempts_Container/AddDungeonAttemptsPopupView(Clone)/BuyAttemptsButton");
			Assert.Equal(95, _server.State.Currency("hard_currency"));
			Assert.Equal(0, (int)infos[1]["num_attempted"]);

			// The attempt given back is spent on a run under autobattle, sped up, paused, continued
			// and left from the pause popup; the one reset is used up.
			Tap("watch_tower");
			Tap(Panel + "EnterDungeonButton");
			Tap(Battle + "BattleStartView/AutoBattleButton");
			Tap(Battle + "BattleHudView/PauseButton");
			Tap(Popups + "PauseDungeon_Container/PauseDungeonPopupView(Clone)/ContinueButton");
			Assert.True(BattleProxy.Instance.IsBattleActive);
			float speed = BattleProxy.Instance.Runner.BattleTimer.TimeScale;
			Tap(Battle + "BattleHudView/SpeedButton");
			Assert.NotEqual(speed, BattleProxy.Instance.Runner.BattleTimer.TimeScale);
			Tap(Battle + "BattleHudView/PauseButton");
			Tap(Popups + "PauseDungeon_Container/PauseDungeonPopupView(Clone)/QuitButton");
			Assert.True((bool)_server.State.List("player_dungeon_list", "dungeons").Single()["finished"]);
			Tap("watch_tower");
			Tap(Panel + "AddAttemptsHardCurrencyButton");
			Assert.Equal("You have no attempt resets left for now.", Label(ErrorPopup + "BodyLabel"));
			Assert.Equal(95, _server.State.Currency("hard_currency"));
		}

		[Fact]
		public void AVipSweepsAClearedDungeonAndIsRewarded()
		{
			Start();
			_server.State.Player["vip_level"] = 1;
			_server.State.Player["vip_mode_end_time"] = (long)PlayerState.Now + 86400;
			long gold = _server.State.Currency("soft_currency");
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);
			OpenForestRoad();

			Tap(Panel + "AutoCompleteToggle");
			Assert.True(GameObject.Find(Panel + "AutoCompleteToggle").GetComponent<UIToggle>().value);
			Tap(Panel + "EnterDungeonButton");
			Assert.True(RunUntil(() => GameObject.Find(Popups + "Reward_Container") != null, 10f));
			Assert.True((bool)_server.State.List("player_dungeon_list", "dungeons").Single()["finished"]);
			Assert.True(_server.State.Currency("soft_currency") > gold);
			Assert.Null(GameObject.Find("MainContext/BattleContext"));
		}
	}
}
