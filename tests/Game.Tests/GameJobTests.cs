using System;
using System.Linq;
using mastermind.hol.battle.view;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.hero;
using Newtonsoft.Json.Linq;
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
	public class GameJobTests : GameTestBase
	{
		private const string DailyRewardTable = "MainContext/ContentContainer/HomeContext/HomeView/DailyRewardTable";
		private const string RewardClose = Popups + "Reward_Container/RewardPopupView(Clone)/CloseButton";
		private const string WorldMap = "MainContext/WorldContainer/WorldmapContext/";
		private const string Nodes = WorldMap + "WorldMapNodeContainer/";
		private const string EnterButton = WorldMap + "PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/EnterDungeonButton";
		private const string AutoBattleButton = "MainContext/BattleContext/UIRoot/BattleStartView/AutoBattleButton";

		[Fact]
		public void StartupReachesHomeAndTownWithTheServersPlayer()
		{
			StartToHome();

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
			StartToHome();
			long gold = RemoteDataModel.Instance.Player.SoftCurrency;

			UICamera.SimulateTap(GameObject.Find(DailyRewardTable).transform.GetChild(0).gameObject);
			Assert.True(RunUntil(() => GameObject.Find(Popups + "Reward_Container") != null, 10f));

			Assert.True(RemoteDataModel.Instance.Player.SoftCurrency > gold);
			Assert.Equal(RemoteDataModel.Instance.Player.SoftCurrency, (long)_server.State.Player["soft_currency"]);
		}

		[Fact]
		public void FirstDungeonPlaysOutUnderAutobattleAndRewardsThePlayer()
		{
			StartToHome();
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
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
	}
}
