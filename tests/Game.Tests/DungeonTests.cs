using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using mastermind.hol.battle.view;
using mastermind.hol.battlesim.model;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.main;
using Newtonsoft.Json.Linq;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The story-dungeon job as the player runs it, from the program's start: town, world map, act
	/// 1, the first dungeon, Enter, autobattle; the battles play out on the engine's frame time,
	/// the dungeon is finished with the server stand-in, the reward popup is closed and the map
	/// shows again.
	/// </summary>
	public class DungeonTests : IDisposable
	{
		private const string Popups = "MainContext/PopupManager/PopupContainer/";
		private const string ServerPickerOk = Popups + "ServerPicker_Container/ServerPickerPopupView(Clone)/OkButton";
		private const string GameUpdatedReload = Popups + "GameUpdatedPopupView_Container/GameUpdatedPopupView(Clone)/ReloadButton";
		private const string RewardClose = Popups + "Reward_Container/RewardPopupView(Clone)/CloseButton";
		private const string WorldMap = "MainContext/WorldContainer/WorldmapContext/";
		private const string Nodes = WorldMap + "WorldMapNodeContainer/";
		private const string EnterButton = WorldMap + "PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/EnterDungeonButton";
		private const string AutoBattleButton = "MainContext/BattleContext/UIRoot/BattleStartView/AutoBattleButton";

		private readonly string _work = Path.Combine(Path.GetTempPath(), "dungeon-test-" + Guid.NewGuid().ToString("N"));
		private GameServer _server;
		private bool _startupComplete;

		[Fact]
		public void FirstDungeonPlaysOutUnderAutobattleAndRewardsThePlayer()
		{
			Start();
			Engine.RunFor(2f);
			long gold = (long)_server.State.Player["soft_currency"];
			int energy = _server.State.ResourceNow("energy");

			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Pve");
			Tap(Nodes + "WorldMapActNodeView(Clone)/act1");
			Tap(Nodes + "WorldMapNormalNodeView(Clone)/forest_road");
			Tap(EnterButton);
			Tap(AutoBattleButton);

			// In the second battle the heroes' figures are the first battle's, taken up again: one each.
			Assert.True(RunUntil(() => BattleProxy.Instance.Runner.CurrentBattleIndex == 1 && BattleProxy.Instance.IsBattleActive, 120f));
			Assert.Equal(BattleProxy.Instance.Runner.BattleModel.PlayerCharacters.Count, GameObject.Find("MainContext/BattleContext/BattleContainer").GetComponentsInChildren<BattleCharacterView>().Count(x => x.HolBattleCharacter != null && x.HolBattleCharacter.IsPlayer));

			// Two battles and the dungeon's end, on game time alone.
			Assert.True(RunUntil(() => GameObject.Find(RewardClose) != null, 180f));
			JObject run = (JObject)_server.State.List("player_dungeon_list", "dungeons").Single();
			Assert.Equal(5001, (int)run["static_id"]);
			Assert.True((bool)run["finished"]);
			Assert.Equal(energy - 6, _server.State.ResourceNow("energy"));
			Assert.True((long)_server.State.Player["soft_currency"] > gold);
			Assert.Equal((long)_server.State.Player["soft_currency"], RemoteDataModel.Instance.Player.SoftCurrency);

			// A close while the crates still open reveals them all; the next one closes.
			Tap(RewardClose);
			if (GameObject.Find(RewardClose) != null)
			{
				Tap(RewardClose);
			}
			Assert.True(RunUntil(() => GameObject.Find(Nodes + "WorldMapNormalNodeView(Clone)/forest_road") != null, 30f));
			Assert.Null(GameObject.Find("MainContext/BattleContext/UIRoot/BattleHudView"));
		}

		/// <summary>
		/// Taps an object once it is there, then lets the game run a few seconds.
		/// </summary>
		private static void Tap(string path)
		{
			Assert.True(RunUntil(() => GameObject.Find(path) != null, 30f), "no " + path);
			UICamera.SimulateTap(GameObject.Find(path));
			Engine.RunFor(3f);
		}

		/// <summary>
		/// Starts the server stand-in on a free port and the game from a copy of the shipped
		/// resources and scene listings, taps OK on the server picker and runs until startup has
		/// completed (tapping reload if static data left by an earlier test is out of date).
		/// </summary>
		private void Start()
		{
			string repo = GameServer.RepositoryRoot;
			string assets = Path.Combine(_work, "assets");
			CopyFolder(Path.Combine(repo, "001_Assets", "Resources"), Path.Combine(assets, "Resources"));
			CopyFolder(Path.Combine(repo, "001_Assets", "Scenes"), Path.Combine(assets, "Scenes"));
			string settingsPath = Path.Combine(assets, "Resources", "settings.json");
			_server = GameServer.Start(0, settingsPath);
			var settings = JObject.Parse(File.ReadAllText(settingsPath));
			settings["ServerUrl"][0]["Url"] = _server.Url;
			settings["ServerPickerUrl"] = _server.Url;
			File.WriteAllText(settingsPath, settings.ToString());

			Engine.Initialize(assets, Path.Combine(_work, "data"));
			Assert.True(Engine.LoadScene("main"));
			Engine.Step();
			((SignalContext)Context.firstContext).injectionBinder.GetInstance<StartupCompleteSignal>().AddListener(() => _startupComplete = true);
			Assert.True(RunUntil(() => GameObject.Find(ServerPickerOk) != null, 30f));
			UICamera.SimulateTap(GameObject.Find(ServerPickerOk));
			RunUntil(() => _startupComplete || GameObject.Find(GameUpdatedReload) != null, 120f);
			if (!_startupComplete && GameObject.Find(GameUpdatedReload) != null)
			{
				// The popup's view meets its mediator when it starts, a frame after it appears.
				Engine.Step();
				UICamera.SimulateTap(GameObject.Find(GameUpdatedReload));
			}
			Assert.True(RunUntil(() => _startupComplete, 120f));
		}

		private static bool RunUntil(Func<bool> done, float seconds)
		{
			for (float waited = 0f; waited < seconds; waited += Engine.FrameStep)
			{
				if (done())
				{
					return true;
				}
				Engine.Step();
			}
			return done();
		}

		private static void CopyFolder(string from, string to)
		{
			foreach (string file in Directory.EnumerateFiles(from, "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(to, Path.GetRelativePath(from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}
		}

		/// <summary>
		/// Destroying the roots ends the contexts, so the next test starts from an empty world.
		/// </summary>
		public void Dispose()
		{
			foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(x => x.parent == null))
			{
				UnityEngine.Object.Destroy(root.gameObject);
			}
			Engine.Step();
			if (_server != null)
			{
				_server.Dispose();
			}
			Directory.Delete(_work, true);
		}
	}
}
