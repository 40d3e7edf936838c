using System;
using System.Globalization;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.common.commands;
using Assets.scripts.mastermind.hol.popups.playerinfo;
using Assets.scripts.mastermind.hol.settings.model;
using Assets.scripts.mastermind.hol.events;
using Helpshift;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.battlesim.model;
using mastermind.hol.common;
using mastermind.hol.main;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Navigation, the resource widgets, settings, player info and the shared popups, as the player
	/// taps them from home.
	/// </summary>
	public class NavigationJobTests : GameTestBase
	{
		private const string Nav = "MainContext/NavContext/";
		private const string TopBar = Nav + "NavTopBarView/";
		private const string BottomBar = Nav + "NavBottomBarView/";
		private const string Back = TopBar + "BackButtonWidget/Button";
		private const string Confirmation = Popups + "Confirmation_Container/ConfirmationPopupView(Clone)/";
		private const string ErrorPopup = Popups + "Error_Container/ErrorPopup(Clone)/";
		private const string Reward = Popups + "Reward_Container/RewardPopupView(Clone)/";
		private const string Refill = Popups + "RefillEnergy_Container/RefillEnergyPopupView(Clone)/";

		private static bool InBar(string widget)
		{
			return GameObject.Find(TopBar + widget).transform.localPosition.y == 0f;
		}

		[Fact]
		public void BarsAndBackNavigationMoveBetweenScreensAndPopups()
		{
			StartToHome();
			Assert.True(InBar("SettingsWidget") && InBar("ExperienceWidget") && !InBar("BackButtonWidget"));
			Assert.Null(GameObject.Find(BottomBar + "HomeButton"));

			// Back closes the top popup first (the home news shown at startup).
			Tap(Back);
			Assert.Null(GameObject.Find(Popups + "HomeNewsPopupView_Container"));

			// The world map lays the bar out for itself; the device's back key returns home.
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Pve");
			Assert.True(InBar("BackButtonWidget") && InBar("PlayerPowerWidget") && !InBar("SettingsWidget"));
			Engine.PressKey(KeyCode.Escape);
			Assert.True(RunUntil(() => GameObject.Find("MainContext/ContentContainer/HomeContext") != null, 30f));
			Assert.True(InBar("SettingsWidget"));

			// Bottom bar: Home from the world map, the quests popup, store and events.
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Pve");
			Tap(BottomBar + "HomeButton");
			Assert.True(InBar("SettingsWidget"));
			Tap(BottomBar + "QuestsButton");
			Assert.NotNull(GameObject.Find(Popups + "DailyQuests_Container"));

			// With no history left, back asks to quit.
			Tap(Back);
			Assert.Null(GameObject.Find(Popups + "DailyQuests_Container"));
			Tap(Back);
			Assert.Equal("Leave the game?", Label(Confirmation + "MessageLabel"));
			Tap(Confirmation + "CancelButton");

			bool store = false, events = false;
			Signal<LoadStoreSignal>().AddListener(x => store = true);
			Signal<LoadEventsSignal>().AddListener(x => events = true);
			Tap(BottomBar + "StoreButton");
			Tap(Back);
			Tap(BottomBar + "EventsButton");
			Assert.True(store && events);
		}

		[Fact]
		public void ResourceWidgetsPlusOpenTheirPopupsAndRefillsTakeGems()
		{
			StartToHome();
			Tap(TopBar + "HardCurrencyWidget/PlusButton");
			Assert.NotNull(GameObject.Find(Popups + "Iap_Container"));
			Tap(Back);
			Tap(TopBar + "ExperienceWidget/PlusButton");
			Assert.Equal("Win dungeons to earn experience and raise your level.", Label(ErrorPopup + "BodyLabel"));
			Tap(Back);
			Tap(TopBar + "HarvesterAttemptsWidget/PlusButton");
			Assert.NotNull(GameObject.Find(ErrorPopup));
			Tap(Back);

			// Each energy-type resource refills for gems.
			long gems = _server.State.Currency("hard_currency");
			foreach (string[] widget in new[] { new[] { "Energy", "energy" }, new[] { "Stamina", "stamina" }, new[] { "Spirit", "spirit" }, new[] { "Raidboss", "raid_boss_energy" }, new[] { "KohEnergy", "koh_energy" } })
			{
				Tap(TopBar + widget[0] + "Widget/PlusButton");
				Tap(Refill + "RefillButton");
				Assert.Equal(_server.State.ResourceTotal(widget[1]), _server.State.ResourceNow(widget[1]));
				Assert.Null(GameObject.Find(Refill));
			}
			Assert.True(_server.State.Currency("hard_currency") < gems);
			Assert.Equal(_server.State.Currency("hard_currency"), RemoteDataModel.Instance.Player.HardCurrency);

			// Too few gems: refused, nothing taken, and the error offers gems.
			_server.State.Player["hard_currency"] = 5;
			_server.State.Player["energy"] = 0;
			Tap(TopBar + "EnergyWidget/PlusButton");
			Tap(Refill + "RefillButton");
			Assert.Equal(0, _server.State.ResourceNow("energy"));
			Assert.Equal(5, _server.State.Currency("hard_currency"));
			Assert.Equal("You do not have enough gems.", Label(ErrorPopup + "BodyLabel"));
		}
	
		private const string Settings = Popups + "SettingsPopupView_Container/SettingsPopupView(Clone)/";
		private const string Rows = Settings + "SettingsScrollView/UserSettingsTable/";
		private const string EnterName = Popups + "EnterNamePopupView_Container/EnterNamePopupView(Clone)/";

		private static GameObject Row(string table, int index)
		{
			return GameObject.Find(table).transform.GetChild(index).gameObject;
		}

		[Fact]
		public void SettingsRenameLanguageSignInAndResetPlayer()
		{
			// A player who never chose a name is asked for one before a guarded action; an empty
			// name is refused, a taken one too, then the name is kept and the action runs.
			StartAs(player => player["player_name_last_updated"] = 0);
			Tap(Back);
			bool? named = null;
			Signal<CheckPlayerNameAndExecuteSignal>().Dispatch(x => named = x);
			Engine.RunFor(1f);
			Assert.Equal("Choose a name first", Label(EnterName + "HeaderLabel"));
			Tap(EnterName + "OkayButton");
			Assert.NotNull(GameObject.Find(EnterName));
			Type(EnterName + "InputField", "Brenna");
			Tap(EnterName + "OkayButton");
			Assert.Equal("That name cannot be used.", Label(ErrorPopup + "BodyLabel"));
			Tap(ErrorPopup + "OkayButton");
			Type(EnterName + "InputField", "Gareth");
			Tap(EnterName + "OkayButton");
			Assert.True(named);
			Assert.Equal("Gareth", RemoteDataModel.Instance.Player.PlayerName);
			Assert.Equal("Gareth", (string)_server.State.Player["player_name"]);

			// Settings: the player id; sound off, kept in the settings file a restart reads.
			Tap(TopBar + "SettingsWidget/Button");
			Assert.Equal("Player ID: p-1001", Label(Settings + "PlayerLabel"));
			Assert.Equal("Gareth", Label(Rows + "SettingsButtonView(Clone)/KeyLabel"));
			Tap(Rows + "SettingsBoolView(Clone)/Toggle");
			Assert.Equal(0f, NGUITools.soundVolume);

			// Support, privacy and terms; Google Play is signed out, its row signs in.
			HelpshiftSdk.Calls.Clear();
			Tap(Settings + "SupportButton");
			Tap(Settings + "PrivacyButton");
			Tap(Settings + "ToSButton");
			Assert.NotEmpty(HelpshiftSdk.Calls);
			Assert.Contains("https://example.com/privacy", Application.OpenedUrls);
			Assert.Contains("https://example.com/terms", Application.OpenedUrls);
			AndroidJavaObject.Calls.Clear();
			Tap(Rows + "SettingsGooglePlayButtonView(Clone)/Button");
			Assert.Contains(AndroidJavaObject.Calls, x => x.EndsWith("AuthenticatePlayer"));
			Assert.Equal("Sign in", Label(Rows + "SettingsGooglePlayButtonView(Clone)/Button/ButtonLabel"));
			Tap(Settings + "CloseButton");
			var saved = new UserSettings();
			saved.LoadPersistentSettingsJson();
			Assert.False(saved.Settings.SfxEnabled);

			// Signed in by the test's own call: the achievements show, and the row signs out.
			const string GooglePlay = Rows + "SettingsGooglePlayButtonView(Clone)/Button";
			AndroidJavaObject.SignInForTest();
			Tap(TopBar + "SettingsWidget/Button");
			Tap(Rows + "SettingsGooglePlayAchievementsButtonView(Clone)/Button");
			Assert.Contains(AndroidJavaObject.Calls, x => x.EndsWith("ShowAchievements"));
			Assert.Equal("Sign out", Label(GooglePlay + "/ButtonLabel"));
			Tap(GooglePlay);
			Assert.Equal("Sign in", Label(GooglePlay + "/ButtonLabel"));
			Assert.True(UserSettings.Instance.Settings.GooglePlayExplicitSignout);
			Tap(Settings + "CloseButton");

			// Another language: the game reloads its data and the town speaks it.
			Tap(TopBar + "SettingsWidget/Button");
			UICamera.SimulateTap(Row(Rows, 1).transform.Find("Button").gameObject);
			Engine.RunFor(1f);
			const string Locales = Popups + "SettingsLocalePopupView_Container/SettingsLocalePopupView(Clone)/";
			UICamera.SimulateTap(Row(Locales + "List", 1).transform.Find("Toggle").gameObject);
			_startupComplete = false;
			Tap(Locales + "CloseButton");
			Assert.Equal("fr", LocalizationModel.Instance.CultureInfo.Name);
			Assert.True(RunUntilStartupComplete());
			Assert.Equal("Donjons", LocalizationModel.Instance.Get("TOWN_DUNGEONS"));

			// Reset Player (not production): back to the start as a new device.
			Tap(TopBar + "SettingsWidget/Button");
			Tap(Settings + "DebugSettingsButton");
			UICamera.SimulateTap(Row(Rows, 0).transform.Find("Button").gameObject);
			Engine.RunFor(1f);
			Tap(ErrorPopup + "OkayButton");
			Assert.True(RunUntil(() => GameObject.Find(ServerPickerOk) != null, 30f));
		}

		[Fact]
		public void VipNewsAndAnotherPlayersInfoReachTheirTargets()
		{
			StartToHome();
			int deepLinks = 0;
			bool bought = false;
			string messaged = null;
			Signal<DeepLinkButtonSignal>().AddListener((function, target) => deepLinks++);
			Signal<BuyItemSelectorSignal>().AddListener(item => bought = item.Id == 2101);
			Signal<MessagePlayerByNameSignal>().AddListener(name => messaged = name);
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/ActionButton");
			Assert.Equal(1, deepLinks);

			// The home's VIP tile opens the VIP popup: activate buys the ticket, progress links on.
			const string Vip = Popups + "VipPopup_Container/VipPopup(Clone)/";
			Tap("MainContext/ContentContainer/HomeContext/HomeView/DailyRewardTable/VipHomeButton(Clone)/Button");
			Tap(Vip + "ActivateButton");
			Assert.True(bought);
			Tap(Vip + "ProgressBarButton");
			Assert.Equal(2, deepLinks);

			// Another, seeded player's profile from the server; chat goes to that player.
			const string Info = Popups + "PlayerInfo_Container/PlayerInfoView(Clone)/ContentTable/";
			PopupManager.Instance.LoadPopup<PlayerInfoPopupView>(Assets.scripts.mastermind.hol.common.Popups.PlayerInfo).Populate("Corvin", "p-2002", PlayerInfoPopupView.ViewState.Items);
			Engine.RunFor(2f);
			Assert.Equal("Level 11", Label(Info + "Level"));
			Assert.Equal("Iron Wolves", Label(Info + "GuildNameContainer/GuildNameLabel"));
			Tap(Info + "ChatButton");
			Assert.Equal("Corvin", messaged);
		}

		[Fact]
		public void AClaimRaisesTheVipLevelADungeonThePlayersLevelAndBackPausesTheBattle()
		{
			StartAs(player =>
			{
				player["vip_xp_for_vip_level"] = 95;
				player["level"] = 4;
				player["xp_for_level"] = 290;
				_server.State.List("player_goal_list", "goals")[3]["target_quantity"] = 3;
			});
			Tap(Back);

			// A daily quest's VIP experience fills the VIP level: the next one, in its popup.
			Signal<ClaimGoalRewardSignal>().Dispatch(StaticDataModel.Instance.Get<IStaticGoal>(8011));
			Engine.RunFor(3f);
			Assert.Equal(1, (int)_server.State.Player["vip_level"]);
			Assert.Equal("1", Label(Popups + "VipLevelUpView_Container/VipLevelUpView(Clone)/LevelLabel"));
			Assert.Equal("Quest Complete", Label(Reward + "TitleLabel"));
			Tap(Popups + "VipLevelUpView_Container/VipLevelUpView(Clone)/CloseButton");
			Tap(Reward + "CloseButton");

			// A dungeon's experience fills the level: the next one and its greater energy cap.
			const string WorldMap = "MainContext/WorldContainer/WorldmapContext/";
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Pve");
			Tap(WorldMap + "WorldMapNodeContainer/WorldMapActNodeView(Clone)/act1");
			Tap(WorldMap + "WorldMapNodeContainer/WorldMapNormalNodeView(Clone)/forest_road");
			Tap(WorldMap + "PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/EnterDungeonButton");
			Tap("MainContext/BattleContext/UIRoot/BattleStartView/AutoBattleButton");

			// In battle the device's back key pauses it; back again closes the pause and resumes.
			Engine.PressKey(KeyCode.Escape);
			Engine.RunFor(1f);
			Assert.NotNull(GameObject.Find(Popups + "PauseDungeon_Container/PauseDungeonPopupView(Clone)"));
			Assert.False(BattleProxy.Instance.Runner.BattleTimer.IsRunning);
			Engine.PressKey(KeyCode.Escape);
			Engine.RunFor(1f);
			Assert.Null(GameObject.Find(Popups + "PauseDungeon_Container"));
			Assert.True(BattleProxy.Instance.Runner.BattleTimer.IsRunning);

			const string LevelUp = Popups + "LevelUpView_Container/LevelUpView(Clone)/";
			Assert.True(RunUntil(() => GameObject.Find(LevelUp + "LevelLabel") != null, 180f));
			Assert.Equal(5, (int)_server.State.Player["level"]);
			Assert.Equal("5", Label(LevelUp + "LevelLabel"));
			Assert.Equal("Max energy +2", Label(LevelUp + "RewardTable/LevelUpLabel(Clone)"));
			Assert.Equal(40, RemoteDataModel.Instance.Player.TotalEnergy);
		}

		public override void Dispose()
		{
			LocalizationModel.Instance.CultureInfo = new CultureInfo(LocalizationModel.DefaultLocale);
			base.Dispose();
		}
	}
}
