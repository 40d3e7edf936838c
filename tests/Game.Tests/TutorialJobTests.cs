using System.IO;
using System.Linq;
using Assets.scripts.mastermind.hol.tutorial;
using Assets.scripts.mastermind.hol.settings;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.localization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The tutorial of a new device's player, and the debug tools outside production.
	/// </summary>
	public class TutorialJobTests : GameTestBase
	{
		private const string Overlay = "MainContext/TutorialController/TutorialOverlay/";
		private const string StepLabel = Overlay + "PopupView/Label";
		private const string WorldMap = "MainContext/WorldContainer/WorldmapContext/";
		private const string Nodes = WorldMap + "WorldMapNodeContainer/";

		/// <summary>
		/// Starts as a device new to the server: the seeded player is another device's.
		/// </summary>
		private void StartAsNewDevice()
		{
			Start(beforeStart: assets => _server.State.UseDevice("seeded-device"));
		}

		private static string Text(string path)
		{
			GameObject label = GameObject.Find(path);
			return label == null ? null : label.GetComponent<UILabel>().text;
		}

		private bool Shows(string text, float seconds = 10f)
		{
			return RunUntil(() => Text(StepLabel) == text, seconds);
		}

		[Fact]
		public void ANewDevicesPlayerIsLedThroughTheTownAndTheFirstBattle()
		{
			StartAsNewDevice();
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);

			// A new player on the server, the seeded one kept for its device; no startup popups.
			Assert.Equal("p-1002", RemoteDataModel.Instance.Player.Id);
			Assert.False((bool)_server.State.Player["tutorial_complete"]);
			Assert.True(Shows("Welcome, hero! The town is yours to defend. Tap anywhere to begin."));
			Assert.Null(GameObject.Find(Popups + "HomeNewsPopupView_Container"));

			// The daily reward is not claimed while the tutorial runs.
			UICamera.SimulateTap(GameObject.Find("MainContext/ContentContainer/HomeContext/HomeView/DailyRewardTable").transform.GetChild(0).gameObject);
			Engine.RunFor(2f);
			Assert.False((bool)_server.State.List("player_goal_list", "goals")[0]["reward_claimed"]);

			Tap(StepLabel);
			Assert.True(Shows("Daily quests reward you each day. Close them to go on."));
			// The open popup keeps a touch off the town behind it.
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Heroes");
			Assert.Null(GameObject.Find("MainContext/ContentContainer/HeroesContext"));
			Tap(Popups + "DailyQuests_Container/DailyQuestsPopupView(Clone)/CloseButton");
			Assert.True(Shows("Monsters roam the land. Tap the dungeons to set out."));
			Assert.Equal("icon_tutorial_arrow_down", GameObject.Find(Overlay + "ArrowView/ArrowSprite").GetComponent<UISprite>().spriteName);
			Assert.NotNull(GameObject.Find(Overlay + "RadialOverlay"));
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Pve");
			Assert.True(Shows("Choose the first act of the story."));

			// Back does not leave the world map during the tutorial.
			Engine.PressKey(KeyCode.Escape);
			Engine.RunFor(2f);
			Assert.Null(GameObject.Find("MainContext/ContentContainer/HomeContext"));

			Tap(Nodes + "WorldMapActNodeView(Clone)/act1");
			Assert.True(Shows("The forest road is your first dungeon."));
			Tap(Nodes + "WorldMapNormalNodeView(Clone)/forest_road");
			Assert.True(Shows("Enter the dungeon with your heroes."));
			Tap(WorldMap + "PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/EnterDungeonButton");

			// The first battle: the knight is picked, then a goblin, until the battle is won.
			Assert.True(Shows("Tap your knight to lead your heroes into battle.", 60f));
			Tap("knight_1");
			Assert.True(Shows("Tap a goblin and your knight attacks it."));
			Tap("goblin_1001");
			Assert.True(Shows("Well fought! The town and its dungeons are open to you now.", 120f));
			Assert.False((bool)_server.State.Player["tutorial_complete"]);

			// The last step finishes the tutorial on the server.
			Tap(StepLabel);
			Assert.Null(GameObject.Find(StepLabel));
			Assert.True((bool)_server.State.Player["tutorial_complete"]);
			Assert.True(TutorialProgressSettings.Instance.Settings.HasCompletedTutorial);
		}

		[Fact]
		public void ANewPlayerAboveTheTutorialsLevelSkipsIt()
		{
			StartAsNewDevice();
			_server.State.Player["level"] = 3;
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);

			Assert.Equal("p-1002", RemoteDataModel.Instance.Player.Id);
			Assert.True((bool)_server.State.Player["tutorial_complete"]);
			Assert.Null(GameObject.Find(StepLabel));
			Assert.NotNull(GameObject.Find(Popups + "HomeNewsPopupView_Container"));
		}

		[Fact]
		public void ProgressOfAnotherTutorialVersionResetsThePlayer()
		{
			Directory.CreateDirectory(Path.Combine(DataPath, "persistent"));
			File.WriteAllText(Path.Combine(DataPath, "persistent", "tutorial_progress.json"), "{\"TutorialVersion\": 0, \"CompletedTutorialStepIds\": [1]}");
			StartAsNewDevice();

			// The reset starts over as another new device, from the server picker.
			Assert.True(RunUntil(() => RemoteDataModel.Instance.Player != null && RemoteDataModel.Instance.Player.Id == "p-1002", 60f));
			Assert.True(RunUntil(() => GameObject.Find(ServerPickerOk) != null, 60f));
			Engine.RunFor(2f);
			UICamera.SimulateTap(GameObject.Find(ServerPickerOk));
			Assert.True(Shows("Welcome, hero! The town is yours to defend. Tap anywhere to begin.", 60f));
			Assert.Equal("p-1003", RemoteDataModel.Instance.Player.Id);
			Assert.Equal(1, TutorialProgressSettings.Instance.Settings.TutorialVersion);
			Assert.Empty(TutorialProgressSettings.Instance.Settings.CompletedTutorialStepIds);
		}

		[Fact]
		public void DebugPanelAndKeyboardCheatsOutsideProduction()
		{
			const string Settings = Popups + "SettingsPopupView_Container/SettingsPopupView(Clone)/";
			StartToHome();
			System.Func<int, Transform> row = index => GameObject.Find(Settings + "SettingsScrollView/UserSettingsTable").transform.GetChild(index);
			System.Action<GameObject> tap = go => { UICamera.SimulateTap(go); Engine.RunFor(3f); };
			System.Action openDebug = () => { Tap("MainContext/NavContext/NavTopBarView/SettingsWidget/Button"); Tap(Settings + "DebugSettingsButton"); };
			openDebug();

			// The plugin message goes to the native bridge; the deep links' test opens how-to-get.
			AndroidJavaObject.Calls.Clear();
			tap(row(1).Find("Button").gameObject);
			Assert.Contains(AndroidJavaObject.Calls, x => x.EndsWith("MessageFromUnity"));
			tap(row(2).Find("Button").gameObject);
			Assert.NotNull(GameObject.Find(Popups + "HowToGet_Container/HowToGetView(Clone)"));

			// The memory warnings' toggle; the server list puts the chosen server first.
			tap(row(8).Find("Toggle").gameObject);
			Assert.True(GameObject.Find("SharedComponents").GetComponent<mastermind.hol.util.DebugMemoryWarnings>().EnableWarnings);
			tap(row(10).GetComponentsInChildren<SettingsBoolView>().First(x => x.Label.text == "local").Toggle.gameObject);
			Assert.Equal("local", AppSettings.Instance.Settings.ServerUrl[0].Name);

			// The forced data reload starts over from the static data.
			_startupComplete = false;
			tap(row(3).Find("Button").gameObject);
			Assert.True(RunUntilStartupComplete());

			// Keys: another language, a sign-in, a data reload.
			Engine.PressKey(KeyCode.LeftAlt);
			Engine.PressKey(KeyCode.Space);
			Engine.RunFor(1f);
			Assert.Equal("fr", LocalizationModel.Instance.CultureInfo.Name);
			AndroidJavaObject.Calls.Clear();
			Engine.PressKey(KeyCode.LeftAlt);
			Engine.PressKey(KeyCode.A);
			Engine.RunFor(1f);
			Assert.Contains(AndroidJavaObject.Calls, x => x.EndsWith("AuthenticatePlayer"));
			_startupComplete = false;
			Engine.PressKey(KeyCode.LeftAlt);
			Engine.PressKey(KeyCode.D);
			Assert.True(RunUntilStartupComplete());

			// Reset: a new device's player, with the tutorial to do.
			Engine.RunFor(2f);
			openDebug();
			tap(row(0).Find("Button").gameObject);
			Tap(Popups + "Error_Container/ErrorPopup(Clone)/OkayButton");
			_startupComplete = false;
			Tap(ServerPickerOk);
			Assert.True(RunUntilStartupComplete());
			Assert.Equal("p-1002", RemoteDataModel.Instance.Player.Id);
			Assert.False((bool)_server.State.Player["tutorial_complete"]);

			// The forced client update takes a newer client version: the client is out of date.
			Engine.RunFor(2f);
			openDebug();
			tap(row(4).Find("Button").gameObject);
			Assert.Equal("99.99.99", RemoteDataModel.Instance.GameMetadata.AndBundleShortVersion);
			Assert.NotNull(GameObject.Find(Popups + "ClientUpdatedPopupView_Container/ClientUpdatedPopupView(Clone)"));
		}
	}
}
