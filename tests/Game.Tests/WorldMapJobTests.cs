using System.Linq;
using GameServerStandIn;
using mastermind.hol.battlesim.model;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.main;
using Newtonsoft.Json.Linq;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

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

		private void OpenForestRoad()
		{
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Pve");
			Tap("act1");
			Tap("forest_road");
		}

		[Fact]
		public void ActsDifficultyLootMultiplierPossibleLootAndTheUpgradePrompt()
		{
			// The upgrade prompt is for a player who has enhanced nothing yet: the seed's pieces at level 1.
			Start();
			foreach (JToken piece in _server.State.List("player_equipment_list", "equipment"))
			{
				piece["xp"] = 0;
				piece["level"] = 1;
			}
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");

			// Below the limited dungeons' level their map stays shut.
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Limited");
			Assert.Equal("Elite dungeons open at a higher level.", Label(ErrorPopup + "BodyLabel"));
			Tap(ErrorPopup + "OkayButton");
			Assert.Null(GameObject.Find("MainContext/WorldContainer/WorldmapLimitedContext"));
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Pve");

			// The second act waits for the chieftain's hall.
			Tap("act2");
			Assert.Equal("Clear the dungeons before it to open this act.", Label(ErrorPopup + "BodyLabel"));
			Tap(ErrorPopup + "OkayButton");
			Tap("act1");
			Tap("forest_road");

			// The cleared normal road offers the loot multiplier; two times costs gems.
			Assert.Equal("Rewards", Label(Panel + "RewardLabel").Trim());
			Tap(Panel + "LootMultiplierContainer/LootMultiplierStepper/RightArrowButton");
			Assert.Equal("2x Rewards", Label(Panel + "RewardLabel"));
			Assert.Null(GameObject.Find(Panel + "EnterDungeonButton"));
			Assert.Equal("20", Label(Panel + "EnterDungeonHardCurrencyButton/EnterDungeonHardCurrencyCostLabel"));

			// The chest opens the possible loot (a popup closes the panel).
			UICamera.SimulateTap(GameObject.Find(Panel + "RewardsTable").transform.GetChild(2).Find("RewardButton").gameObject);
			Assert.True(RunUntil(() => GameObject.Find(LootView + "ScrollView/Grid") != null, 5f));
			Assert.True(GameObject.Find(LootView + "ScrollView/Grid").transform.childCount > 0);
			Tap(LootView + "CloseButton");
			Tap("forest_road");

			// The hard road is far above the heroes' power: entering asks to upgrade first, and
			// Confirm opens the heroes screen on the best worn item to enhance.
			Tap(Panel + "DifficultyContainer/DifficultyRightButton");
			Assert.Equal("Hard", Label(Panel + "DifficultyContainer/DifficultyLabel"));
			Assert.Null(GameObject.Find(Panel + "DifficultyContainer/DifficultyRightButton"));
			Tap(Panel + "EnterDungeonButton");
			Tap(Popups + "UpgradeEquipmentPrompt_Container/UpgradeEquipmentPrompt(Clone)/ConfirmButton");
			Assert.Null(GameObject.Find(Popups + "UpgradeEquipmentPrompt_Container"));
			Assert.Equal("Plain Mace", Label("MainContext/ContentContainer/HeroesContext/HeroesView/ProfileContainer/HeroProfileView/EquipmentViewContainer/EquipmentView/NameLabel"));
			Assert.Empty(_server.State.List("player_dungeon_list", "dungeons"));
		}

		/// <summary>
		/// Touches an object (a battle character or the ground gets a touch through the battle
		/// camera) and lets half a second of the battle run.
		/// </summary>
		private static void Touch(string path)
		{
			Assert.True(RunUntil(() => GameObject.Find(path) != null, 30f), "no " + path);
			UICamera.SimulateTap(GameObject.Find(path));
			Engine.RunFor(0.5f);
		}

		[Fact]
		public void ABattlePlayedByHandSelectsMovesTargetsAndUsesSkills()
		{
			StartToHome();
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			OpenForestRoad();

			// The seeded player is no VIP: no sweep toggle, and Enter goes into the battle.
			Assert.Null(GameObject.Find(Panel + "AutoCompleteToggle"));
			Tap(Panel + "EnterDungeonButton");
			Assert.False((bool)_server.State.List("player_dungeon_list", "dungeons").Single()["finished"]);
			var actions = new System.Collections.Generic.List<UserActionCommandModel>();
			var inputs = new System.Collections.Generic.List<UserInputCommandModel>();
			BattleProxy.Instance.OnUserActionDequeued += (list, battle, tick) => actions.AddRange(list);
			BattleProxy.Instance.OnUserInputDequeued += (input, battle, tick) => inputs.Add(input);
			IBattleModel model = BattleProxy.Instance.Runner.BattleModel;

			// Tapping the knight starts the fight with the knight leading.
			Touch("MainContext/BattleContext/BattleContainer/knight_1");
			Assert.True(BattleProxy.Instance.IsBattleActive);
			Assert.Equal("Knight", model.SelectedPlayerCharacter.DisplayName);

			Touch("MainContext/BattleContext/BattleContainer/forest_road(Clone)");
			Assert.True(RunUntil(() => inputs.Any(x => x.Type == UserInputCommandType.Move), 3f));
			Assert.InRange(inputs.Last().Position.z, -6f, -4f);

			Touch("MainContext/BattleContext/BattleContainer/goblin_1001");
			Assert.True(RunUntil(() => actions.Any(x => x.Type == UserActionCommandType.SelectAutoAttackTarget), 3f));

			// The knight's first skill waits for an enemy, then is cast on the one tapped.
			Touch(Battle + "BattleHudView/BattleSkills/BattleSkillView0/Button");
			Assert.True(GameObject.Find(Battle + "BattleHudView/BattleSkills/BattleSkillView0").GetComponent<mastermind.hol.battle.view.BattleSkillView>().Selected);
			Touch("MainContext/BattleContext/BattleContainer/goblin_1001");
			Assert.True(RunUntil(() => inputs.Any(x => x.Type == UserInputCommandType.UseSkill), 3f));
			Assert.False(GameObject.Find(Battle + "BattleHudView/BattleSkills/BattleSkillView0").GetComponent<mastermind.hol.battle.view.BattleSkillView>().Selected);

			// The goblins fall; their gold and chests fly to the HUD's counters.
			Assert.True(RunUntil(() => Label(Battle + "BattleHudView/SoftCurrencyLabel") != "0" && Label(Battle + "BattleHudView/CrateLabel") != "0", 60f));
		}

		/// <summary>
		/// Enters the hard forest road (past the low-power prompt, which shows once a session) and
		/// starts the fight with the knight; the trolls win.
		/// </summary>
		private void LoseOnTheHardRoad()
		{
			Tap("forest_road");
			Tap(Panel + "DifficultyContainer/DifficultyRightButton");
			Tap(Panel + "EnterDungeonButton");
			if (GameObject.Find(Popups + "UpgradeEquipmentPrompt_Container") != null)
			{
				Tap(Popups + "UpgradeEquipmentPrompt_Container/UpgradeEquipmentPrompt(Clone)/CloseButton");
				LoseOnTheHardRoad();
				return;
			}

			Tap("MainContext/BattleContext/BattleContainer/knight_1");
			Assert.True(RunUntil(() => GameObject.Find(Popups + "Reward_Container") != null, 600f));
			Engine.RunFor(1f);
			Assert.Equal("Defeat", Label(Popups + "Reward_Container/RewardPopupView(Clone)/TitleLabel"));
		}

		[Fact]
		public void ALostDungeonIsContinuedForGemsQuitOrLeftForTheSuggestedUpgrade()
		{
			StartToHome();
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Pve");
			Tap("act1");
			long gems = _server.State.Currency("hard_currency");
			LoseOnTheHardRoad();
			const string Defeat = Popups + "Reward_Container/RewardPopupView(Clone)/";

			// Continue takes the gems and the fight goes on from where it was lost.
			Tap(Defeat + "ContinueButton");
			Assert.Equal(gems - 20, _server.State.Currency("hard_currency"));
			Tap("MainContext/BattleContext/BattleContainer/knight_1");
			Assert.True(RunUntil(() => GameObject.Find(Defeat + "TitleLabel") != null, 600f));
			Engine.RunFor(1f);
			Tap(Defeat + "QuitButton");
			Assert.True((bool)_server.State.List("player_dungeon_list", "dungeons").Single()["finished"]);
			Assert.Null(GameObject.Find("MainContext/BattleContext"));

			// Upgrade leaves the dungeon for the heroes' equipment.
			LoseOnTheHardRoad();
			Tap(Defeat + "UpgradeButton");
			Assert.True(RunUntil(() => GameObject.Find("MainContext/ContentContainer/HeroesContext") != null, 10f));
			Assert.True((bool)_server.State.List("player_dungeon_list", "dungeons").Single()["finished"]);
		}

		/// <summary>
		/// The player leaves the game (it goes to the background and is closed) and starts it
		/// again on the same saved files, against the same server, which the game remembers.
		/// </summary>
		private void Restart()
		{
			Engine.SetPaused(true);
			foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(x => x.parent == null))
			{
				Object.Destroy(root.gameObject);
			}

			Engine.Step();
			Engine.Initialize(Engine.AssetsRoot, Engine.DataFolder);
			Assert.True(Engine.LoadScene("main"));
			Engine.Step();
			_startupComplete = false;
			((SignalContext)Context.firstContext).injectionBinder.GetInstance<StartupCompleteSignal>().AddListener(() => _startupComplete = true);
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);
		}

		[Fact]
		public void ABattleLeftMidwayIsResumedAtTheNextStartOrQuit()
		{
			StartToHome();
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			OpenForestRoad();
			Tap(Panel + "EnterDungeonButton");
			Tap("MainContext/BattleContext/BattleContainer/knight_1");
			JObject run = (JObject)_server.State.List("player_dungeon_list", "dungeons").Single();
			const string Resume = Popups + "ResumeDungeon_Container/ResumeDungeonPopupView(Clone)/";

			Restart();
			// A tap on a hero starts the saved run again: it is played back up to where it
			// stopped (the knight leading), and goes on from there.
			Tap(Resume + "ContinueButton");
			Tap("MainContext/BattleContext/BattleContainer/ranger_2");
			Assert.True(BattleProxy.Instance.IsBattleActive);
			Assert.Equal("Knight", BattleProxy.Instance.Runner.BattleModel.SelectedPlayerCharacter.DisplayName);
			Assert.False(run.Value<bool>("finished"));

			Restart();
			Tap(Resume + "QuitButton");
			Assert.True(run.Value<bool>("finished"));
			Assert.Null(GameObject.Find(Resume));
		}

		/// <summary>
		/// Taps the limited map's node of the dungeon of that name (the nodes share one name).
		/// </summary>
		private static void TapNode(string name)
		{
			UICamera.SimulateTap(GameObject.Find("MainContext/WorldContainer/WorldmapLimitedContext/WorldMapLimitedNodeContainer").GetComponentsInChildren<UILabel>()
				.Single(x => x.name == "Label" && x.text == name).transform.parent.Find("Button").gameObject);
			Engine.RunFor(3f);
		}

		[Fact]
		public void LimitedDungeonsOpenAtTheirLevelAreBoughtPreviewedAndPlayed()
		{
			const string Limited = "MainContext/WorldContainer/WorldmapLimitedContext/";
			const string Purchase = Popups + "PurchaseDungeonPopupView_Container/PurchaseDungeonPopupView(Clone)/";
			Start();
			_server.State.Player["level"] = 6;
			_server.State.Player["guild_id"] = "g-3001";
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			long gems = _server.State.Currency("hard_currency");
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Limited");
			Assert.Equal("Elite dungeons open for a short time. Unlock one to fight for its rare loot.", Label(ErrorPopup + "BodyLabel"));
			Tap(ErrorPopup + "OkayButton");

			// The temple to come shows its loot from the upcoming popup.
			Tap(Limited + "WorldMapLimitedView/UpcomingButton");
			const string Upcoming = Popups + "UpcomingLimitedDungeons_Container/UpcomingLimitedPopup(Clone)/";
			Assert.Equal("Sunken Temple", GameObject.Find(Upcoming + "ScrollView/Table").GetComponentInChildren<UILabel>().text);
			UICamera.SimulateTap(GameObject.Find(Upcoming + "ScrollView/Table").GetComponentInChildren<UIButton>().gameObject);
			Assert.True(RunUntil(() => GameObject.Find(LootView + "ScrollView/Grid") != null, 5f));
			Tap(LootView + "CloseButton");
			Tap(Upcoming + "CloseButton");

			// The guild vault is bought with the guild's restock currency.
			TapNode("Guild Vault");
			Tap(Purchase + "GuildRestockButton");
			Assert.Equal(300, RemoteDataModel.Instance.GuildStore.GuildRestockCurrency);

			// The crypt is locked: its purchase popup previews the loot, then buys it.
			TapNode("Crypt of Bones");
			Tap(Purchase + "ViewRewardsButton");
			Assert.True(GameObject.Find(LootView + "ScrollView/Grid").transform.childCount > 0);
			Tap(LootView + "CloseButton");
			TapNode("Crypt of Bones");
			Tap(Purchase + "HardCurrencyButton");
			Assert.Equal(gems - 30, _server.State.Currency("hard_currency"));

			// Open now, it is played as a normal dungeon (past the low-power prompt, if not yet seen).
			TapNode("Crypt of Bones");
			Tap(Limited + "PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/EnterDungeonButton");
			if (GameObject.Find(Popups + "UpgradeEquipmentPrompt_Container") != null)
			{
				Tap(Popups + "UpgradeEquipmentPrompt_Container/UpgradeEquipmentPrompt(Clone)/CloseButton");
				TapNode("Crypt of Bones");
				Tap(Limited + "PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/EnterDungeonButton");
			}

			Assert.Equal(17051, (int)_server.State.List("player_dungeon_list", "dungeons").Single()["static_id"]);

			// Left from the pause popup, the dungeon links back to its own map.
			Tap("MainContext/BattleContext/BattleContainer/knight_1");
			Tap(Battle + "BattleHudView/PauseButton");
			Tap(Popups + "PauseDungeon_Container/PauseDungeonPopupView(Clone)/QuitButton");
			Assert.True(RunUntil(() => GameObject.Find(Limited + "WorldMapLimitedView") != null, 10f));
		}

		[Fact]
		public void ADungeonDeepLinkOpensTheMapOfItsType()
		{
			Start();
			_server.State.Player["level"] = 30;
			// The raid boss's map is for a guild's members.
			_server.State.Player["guild_id"] = "g-3001";
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);
			var deepLink = ((SignalContext)Context.firstContext).injectionBinder.GetInstance<DeepLinkDungeonSignal>();
			foreach (var (dungeon, map) in new[] { (5002, "WorldmapContext"), (17051, "WorldmapLimitedContext"), (200001, "WorldmapHarvesterContext"), (200002, "FightContext"), (200004, "WorldmapCastleContext"), (19002, "WorldmapRaidbossContext"), (19001, "WorldmapPersonalbossContext") })
			{
				deepLink.Dispatch(new LoadWorldMapSignalParams { StaticDungeon = StaticDataModel.Instance.Get<IStaticDungeon>(dungeon) });
				Assert.True(RunUntil(() => Object.FindObjectsOfType<Transform>().Any(x => x.name == map && x.gameObject.activeInHierarchy), 10f), map);
				Engine.RunFor(2f);
			}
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
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Pve");
			Tap("act1");

			Tap("forest_shrine");
			Tap(Panel + "FinishCooldownHardCurrencyButton");
			Assert.Equal(110, _server.State.Currency("hard_currency"));
			Assert.Equal(0, (long)infos[0]["cooldown_end_time"]);
			Assert.NotNull(GameObject.Find(Panel + "EnterDungeonButton"));

			// The tower's panel shows nothing left from the shrine's: no difficulty, energy cost or cooldown.
			Tap("watch_tower");
			var panel = GameObject.Find(Panel).GetComponent<Assets.scripts.mastermind.hol.worldmap.ui.WorldMapDungeonView>();
			Assert.DoesNotContain(new UILabel[] { panel.DifficultyLabel, panel.EnergyCostLabel, panel.CooldownLabel }, x => x.gameObject.activeInHierarchy);
			Tap(Panel + "AddAttemptsHardCurrencyButton");
			Tap(Popups + "AddDungeonAttempts_Container/AddDungeonAttemptsPopupView(Clone)/BuyAttemptsButton");
			Assert.Equal(95, _server.State.Currency("hard_currency"));
			Assert.Equal(0, (int)infos[1]["num_attempted"]);

			// The attempt given back is spent on a run under autobattle, sped up, paused, continued
			// and left from the pause popup; the one reset is used up.
			Tap("watch_tower");
			Tap(Panel + "EnterDungeonButton");
			Touch(Battle + "BattleStartView/AutoBattleButton");
			Touch(Battle + "BattleHudView/PauseButton");
			Touch(Popups + "PauseDungeon_Container/PauseDungeonPopupView(Clone)/ContinueButton");
			Assert.True(BattleProxy.Instance.IsBattleActive);
			float speed = BattleProxy.Instance.Runner.BattleTimer.TimeScale;
			Touch(Battle + "BattleHudView/SpeedButton");
			Assert.NotEqual(speed, BattleProxy.Instance.Runner.BattleTimer.TimeScale);
			Touch(Battle + "BattleHudView/PauseButton");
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
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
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
