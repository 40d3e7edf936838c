using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using mastermind.hol.battle.view;
using mastermind.hol.battlesim.model;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.main;
using Newtonsoft.Json.Linq;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// The start, home and dungeon jobs as the player runs them: scene main, the server picker,
	/// metadata, static data, login and the preloads, against the game server stand-in on a free
	/// loopback port, from a copy of the shipped resources and scene listings; then the screens'
	/// taps.
	/// </summary>
	public class GameJobTests : IDisposable
	{
		private const string Popups = "MainContext/PopupManager/PopupContainer/";
		private const string ServerPickerOk = Popups + "ServerPicker_Container/ServerPickerPopupView(Clone)/OkButton";
		private const string GameUpdatedReload = Popups + "GameUpdatedPopupView_Container/GameUpdatedPopupView(Clone)/ReloadButton";
		private const string DailyRewardTable = "MainContext/ContentContainer/HomeContext/HomeView/DailyRewardTable";
		private const string RewardClose = Popups + "Reward_Container/RewardPopupView(Clone)/CloseButton";
		private const string WorldMap = "MainContext/WorldContainer/WorldmapContext/";
		private const string Nodes = WorldMap + "WorldMapNodeContainer/";
		private const string EnterButton = WorldMap + "PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/EnterDungeonButton";
		private const string AutoBattleButton = "MainContext/BattleContext/UIRoot/BattleStartView/AutoBattleButton";

		private readonly string _work = Path.Combine(Path.GetTempPath(), "game-job-test-" + Guid.NewGuid().ToString("N"));
		private GameServer _server;
		private bool _startupComplete;

		/// <summary>
		/// Starts the server (unless the client is pointed elsewhere), builds scene main and taps OK
		/// on the server picker.
		/// </summary>
		private void Start(bool serverReachable = true)
		{
			string repo = GameServer.RepositoryRoot;
			string assets = Path.Combine(_work, "assets");
			CopyFolder(Path.Combine(repo, "001_Assets", "Resources"), Path.Combine(assets, "Resources"));
			CopyFolder(Path.Combine(repo, "001_Assets", "Scenes"), Path.Combine(assets, "Scenes"));
			string settingsPath = Path.Combine(assets, "Resources", "settings.json");
			_server = GameServer.Start(0, settingsPath);
			string url = serverReachable ? _server.Url : "http://127.0.0.1:9";
			var settings = JObject.Parse(File.ReadAllText(settingsPath));
			settings["ServerUrl"][0]["Url"] = url;
			settings["ServerPickerUrl"] = url;
			File.WriteAllText(settingsPath, settings.ToString());

			Engine.Initialize(assets, Path.Combine(_work, "data"));
			Assert.True(Engine.LoadScene("main"));
			Engine.Step();
			((SignalContext)Context.firstContext).injectionBinder.GetInstance<StartupCompleteSignal>().AddListener(() => _startupComplete = true);
			GameObject ok = RunUntil(() => GameObject.Find(ServerPickerOk) != null, 30f) ? GameObject.Find(ServerPickerOk) : null;
			Assert.NotNull(ok);
			UICamera.SimulateTap(ok);
		}

		/// <summary>
		/// Runs until startup completes. Static data left loaded by an earlier test in this process
		/// is out of date against the server's, so the game asks to reload it first, and the
		/// reload is tapped as a player would.
		/// </summary>
		private bool RunUntilStartupComplete()
		{
			RunUntil(() => _startupComplete || GameObject.Find(GameUpdatedReload) != null, 120f);
			if (!_startupComplete && GameObject.Find(GameUpdatedReload) != null)
			{
				// The popup's view meets its mediator when it starts, a frame after it appears.
				Engine.Step();
				UICamera.SimulateTap(GameObject.Find(GameUpdatedReload));
			}
			return RunUntil(() => _startupComplete, 120f);
		}

		[Fact]
		public void StartupReachesHomeAndTownWithTheServersPlayer()
		{
			Start();
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);

			Assert.Equal((string)_server.State.Player["player_name"], RemoteDataModel.Instance.Player.PlayerName);
			Assert.NotNull(StaticDataModel.Instance.Get<IStaticHero>(1));
			Assert.NotNull(GameObject.Find("MainContext/NavContext/NavTopBarView"));
			Assert.NotNull(GameObject.Find("MainContext/WorldContainer/TownContext/TownView"));
			Assert.True(GameObject.Find(DailyRewardTable).transform.childCount > 0);
		}

		[Fact]
		public void UnreachableServerShowsTheConnectionErrorAndThePickerAgain()
		{
			Start(false);
			Engine.RunFor(5f);

			Assert.False(_startupComplete);
			Assert.NotNull(GameObject.Find(Popups + "Error_Container/ErrorPopup(Clone)"));
			Assert.NotNull(GameObject.Find(ServerPickerOk));
		}

		[Fact]
		public void ClaimingADailyRewardGrantsItAndShowsTheRewardPopup()
		{
			Start();
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);
			long gold = RemoteDataModel.Instance.Player.SoftCurrency;

			UICamera.SimulateTap(GameObject.Find(DailyRewardTable).transform.GetChild(0).gameObject);
			Assert.True(RunUntil(() => GameObject.Find(Popups + "Reward_Container") != null, 10f));

			Assert.True(RemoteDataModel.Instance.Player.SoftCurrency > gold);
			Assert.Equal(RemoteDataModel.Instance.Player.SoftCurrency, (long)_server.State.Player["soft_currency"]);
		}

		[Fact]
		public void FirstDungeonPlaysOutUnderAutobattleAndRewardsThePlayer()
		{
			Start();
			Assert.True(RunUntilStartupComplete());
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
