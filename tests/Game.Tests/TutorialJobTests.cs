using System.IO;
using Assets.scripts.mastermind.hol.tutorial;
using mastermind.hol.gamedata.models;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The tutorial of a new device's player, and the debug tools outside production.
	/// </summary>
	public class TutorialJobTests : GameTestBase
	{
		private const string Label = "MainContext/TutorialController/TutorialOverlay/PopupView/Label";
		private const string WorldMap = "MainContext/WorldContainer/WorldmapContext/";
		private const string Nodes = WorldMap + "WorldMapNodeContainer/";

		private static string Text(string path)
		{
			GameObject label = GameObject.Find(path);
			return label == null ? null : label.GetComponent<UILabel>().text;
		}

		private bool Shows(string text, float seconds = 10f)
		{
			return RunUntil(() => Text(Label) == text, seconds);
		}

		[Fact]
		public void ANewDevicesPlayerIsLedThroughTheTownAndTheFirstBattle()
		{
			Start(newDevice: true);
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

			Tap(Label);
			Assert.True(Shows("Monsters roam the land. Tap the dungeons to set out."));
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

			// The first battle: the knight is picked, then a goblin; the battle is won.
			Assert.True(Shows("Tap your knight to lead your heroes into battle.", 60f));
			Tap("knight_1");
			Assert.True(Shows("Tap a goblin and your knight attacks it."));
			Tap("goblin_1001");
			Assert.True(Shows("Well fought! The town and its dungeons are open to you now.", 120f));
			Assert.False((bool)_server.State.Player["tutorial_complete"]);

			// The last step finishes the tutorial on the server.
			Tap(Label);
			Assert.Null(GameObject.Find(Label));
			Assert.True((bool)_server.State.Player["tutorial_complete"]);
			Assert.True(TutorialProgressSettings.Instance.Settings.HasCompletedTutorial);
		}
	}
}
