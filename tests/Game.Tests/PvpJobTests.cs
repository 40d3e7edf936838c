using System.Linq;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.guild.popups;
using Assets.scripts.mastermind.hol.popups.equipment;
using Assets.scripts.mastermind.hol.worldmap_castle.popups;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models.events;
using mastermind.hol.main;
using mastermind.hol.worldmap_castle.views;
using mastermind.hol.worldmap_harvester.views;
using Newtonsoft.Json.Linq;
using mastermind.hol.common;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The player-against-player jobs as the player runs them: the mines (own mines, raids,
	/// refreshes, reports and revenge), the castles and the arena's fight screen, against the
	/// seeded opponents of the server stand-in.
	/// </summary>
	public class PvpJobTests : GameTestBase
	{
		private const string Town = "MainContext/WorldContainer/TownContext/TownView/Buildings/";
		private const string ErrorBody = Popups + "Error_Container/ErrorPopup(Clone)/BodyLabel";
		private const string ErrorOk = Popups + "Error_Container/ErrorPopup(Clone)/OkayButton";
		private const string Mines = "MainContext/WorldContainer/WorldmapHarvesterContext/";
		private const string Overlays = Mines + "PopupManager/OverlayContainer/";
		private const string Castles = "MainContext/WorldContainer/WorldmapCastleContext/";
		private const string Fight = "MainContext/ContentContainer/FightContext/FightMultiplayerView/";
		private const string AutoBattleButton = "MainContext/BattleContext/UIRoot/BattleStartView/AutoBattleButton";

		private JObject Mine(int uniqueId)
		{
			return _server.State.List("player_harvester_list", "harvesters").OfType<JObject>().Single(x => (int)x["unique_id"] == uniqueId);
		}

		/// <summary>
		/// Taps the map's node of a mine by what it shows: its owner's name, or its action sprite.
		/// </summary>
		private static void TapNode(string shown)
		{
			System.Func<WorldMapPlayerHarvesterNodeView, bool> which = x => x.GetComponentsInChildren<UILabel>().Any(l => l.text == shown)
				|| x.GetComponentsInChildren<UISprite>().Any(l => l.spriteName == shown);
			Assert.True(RunUntil(() => Object.FindObjectsOfType<WorldMapPlayerHarvesterNodeView>().Any(which), 30f));
			UICamera.SimulateTap(Object.FindObjectsOfType<WorldMapPlayerHarvesterNodeView>().First(which).Button.gameObject);
			Engine.RunFor(3f);
		}

		[Fact]
		public void BelowTheMinimumLevelsTheMinesAndTheArenaStayLocked()
		{
			StartToHome();
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");

			Tap(Town + "Harvester");
			Assert.Equal("The mines open at a higher level.", GameObject.Find(ErrorBody).GetComponent<UILabel>().text);
			Tap(ErrorOk);
			Tap(Town + "Pvp");
			Assert.Equal("The Arena opens at a higher level.", GameObject.Find(ErrorBody).GetComponent<UILabel>().text);
			Tap(ErrorOk);

			// The castle is hidden in town below its level; a deep link to the castles is refused.
			Assert.Null(GameObject.Find(Town + "Castle"));
			((SignalContext)Context.firstContext).injectionBinder.GetInstance<LoadWorldMapCastleSignal>().Dispatch(new LoadWorldMapSignalParams());
			Engine.RunFor(2f);
			Assert.Equal("Castles open at a higher level.", GameObject.Find(ErrorBody).GetComponent<UILabel>().text);
			Assert.Null(GameObject.Find(Mines));
			Assert.Null(GameObject.Find(Castles));
		}

		[Fact]
		public void MinesStartClaimRefreshAndRaidAnotherPlayersMine()
		{
			StartAs(player => player["level"] = 12);
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			long gems = (long)_server.State.Player["hard_currency"];

			// The map, its intro, the player's mines and the raid targets.
			Tap(Town + "Harvester");
			Tap(ErrorOk);
			Assert.True(RunUntil(() => RemoteDataModel.Instance.PlayerHarvesterPvpMatchList?.HarvesterBattleList?.Select(x => x.PlayerName).SequenceEqual(new[] { "Brenna", "Corvin", "Dagny" }) == true, 30f));

			// Start mining the free mine; claim the finished one, less the quarter stolen from it.
			TapNode("map_pickaxe");
			Tap(Overlays + "WorldMapHarvesterDetailsView_Container/WorldMapHarvesterDetailsView/StartMiningButton");
			Assert.Equal("ACTIVE", (string)Mine(1)["state"]);
			Assert.Equal(HarvesterState.Active, RemoteDataModel.Instance.PlayerHarvesterList.Harvesters.First(x => x.UniqueId == 1).State);
			TapNode("icon_gem_small");
			Assert.Equal(gems + 15, (long)_server.State.Player["hard_currency"]);
			Assert.Equal("AVAILABLE", (string)Mine(2)["state"]);

			// Paid refreshes: other targets, then a new free mine.
			Tap(Mines + "WorldMapHarvesterView/RefreshButton");
			Tap(Popups + "HarvesterRefreshView_Container/HarvesterRefreshView(Clone)/RefreshHarvesterBattlesButton");
			Assert.Equal(new[] { "Eamon", "Fenna", "Brenna" }, RemoteDataModel.Instance.PlayerHarvesterPvpMatchList.HarvesterBattleList.Select(x => x.PlayerName));
			Tap(Mines + "WorldMapHarvesterView/RefreshButton");
			Tap(Popups + "HarvesterRefreshView_Container/HarvesterRefreshView(Clone)/RefreshPlayerHarvestersButton");
			Assert.Equal(gems + 15 - 5 - 10, (long)_server.State.Player["hard_currency"]);
			Assert.Equal(3, (int)_server.State.List("player_harvester_list", "harvesters")[1]["unique_id"]);

			// Raid Eamon's mine and win: a tenth of its gold is taken.
			long gold = (long)_server.State.Player["soft_currency"];
			TapNode("Eamon");
			Tap(Overlays + "WorldMapHarvesterBattleDetailsView_Container/WorldMapHarvesterBattleDetailsView/FightButton");
			Tap(AutoBattleButton);
			Assert.True(RunUntil(() => (bool?)_server.State.Section("player_pvp_battle")["finished"] == true, 180f));
			Assert.Equal(gold + 80, (long)_server.State.Player["soft_currency"]);
			Assert.True(RunUntil(() => GameObject.Find(Mines + "WorldMapHarvesterNodeContainer") != null, 60f));
		}

		[Fact]
		public void OutOfRaidsBuyAttemptsThenRevengeFromAStealReport()
		{
			// The day's three raids are used up.
			Start();
			_server.State.Player["level"] = 12;
			_server.State.List("player_dungeon_list", "cooldown_info").Add(new JObject { ["group_id"] = 200001, ["cooldown_end_time"] = 0, ["recurrence_end_time"] = 2000000000, ["num_attempted"] = 3, ["num_resets"] = 0 });
			Assert.True(RunUntilStartupComplete());
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			long gems = (long)_server.State.Player["hard_currency"];
			Tap(Town + "Harvester");
			Tap(ErrorOk);

			// Fight offers more attempts instead; buying them resets the count.
			TapNode("Brenna");
			Tap(Overlays + "WorldMapHarvesterBattleDetailsView_Container/WorldMapHarvesterBattleDetailsView/FightButton");
			Assert.Null(_server.State.Section("player_pvp_battle")["match_player_id"]);
			Assert.Equal("You have used your 3 mine raids for today. Buy 3 more (1 buys left)?", GameObject.Find(Popups + "AddDungeonAttempts_Container/AddDungeonAttemptsPopupView(Clone)/DescriptionLabel").GetComponent<UILabel>().text);
			Tap(Popups + "AddDungeonAttempts_Container/AddDungeonAttemptsPopupView(Clone)/BuyAttemptsButton");
			Assert.Equal(gems - 10, (long)_server.State.Player["hard_currency"]);
			Assert.Equal(0, (int)_server.State.List("player_dungeon_list", "cooldown_info").OfType<JObject>().Single(x => (int)x["group_id"] == 200001)["num_attempted"]);
			Assert.Null(GameObject.Find(Popups + "AddDungeonAttempts_Container/AddDungeonAttemptsPopupView(Clone)"));

			// Corvin's raid report: revenge on his mine, won.
			Tap(Mines + "WorldMapHarvesterView/ReportsButton");
			Assert.Equal("Corvin", Object.FindObjectOfType<HarvesterStealReportCellView>().AttackerNameLabel.text);
			UICamera.SimulateTap(Object.FindObjectOfType<HarvesterStealReportCellView>().RevengeButton.gameObject);
			Engine.RunFor(3f);
			Assert.Equal("Corvin", Object.FindObjectOfType<HarvesterRevengeView>().AttackerNameLabel.text);
			UICamera.SimulateTap(Object.FindObjectOfType<HarvesterRevengeCellView>().FightButton.gameObject);
			Engine.RunFor(3f);
			Assert.Equal("p-2002", (string)_server.State.Section("player_pvp_battle")["match_player_id"]);
			Tap(AutoBattleButton);
			Assert.True(RunUntil(() => (bool?)_server.State.Section("player_pvp_battle")["finished"] == true, 180f));
			Assert.True((bool)_server.State.List("player_pvp_report_list", "reports")[0]["revenged"]);
			Assert.True((long)_server.State.Player["hard_currency"] > gems - 10);
			Assert.True(RunUntil(() => GameObject.Find(Mines + "WorldMapHarvesterNodeContainer") != null, 60f));
		}

		/// <summary>
		/// Taps the castle map's node of a castle by its holder's name.
		/// </summary>
		private static void TapCastle(string holder)
		{
			Assert.True(RunUntil(() => Object.FindObjectsOfType<WorldMapCastleNodeView>().Any(x => x.Label.text == holder), 30f));
			UICamera.SimulateTap(Object.FindObjectsOfType<WorldMapCastleNodeView>().First(x => x.Label.text == holder).Button.gameObject);
			Engine.RunFor(3f);
		}

		[Fact]
		public void CastlesClosedOrGuildOnlyShowTheirErrors()
		{
			StartAs(player => player["level"] = 12);
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");

			// The season's event over: the castles are closed.
			var season = StaticDataModel.Instance.GetWhere<IStaticEvent>(x => x.Tag == "koh_season").Cast<StaticEvent>().Single();
			long end = season.EndTime;
			season.EndTime = season.StartTime + 1;
			Tap(Town + "Castle");
			Assert.Equal("The castles are closed right now.", GameObject.Find(ErrorBody).GetComponent<UILabel>().text);
			Tap(ErrorOk);

			// A guild season, and the player in no guild: the map says so, and so do the rankings.
			season.EndTime = end;
			var koh = (StaticKoh)StaticDataModel.Instance.Get<IStaticKoh>(1);
			koh.Type = CastleType.Guild;
			Tap("MainContext/NavContext/NavBottomBarView/HomeButton");
			Tap(Town + "Castle");
			Assert.Equal("Join a guild first.", GameObject.Find(ErrorBody).GetComponent<UILabel>().text);
			Tap(ErrorOk);
			Tap(Castles + "WorldMapCastleView/RankingsButton");
			Assert.Equal("Join a guild first.", GameObject.Find(ErrorBody).GetComponent<UILabel>().text);
			koh.Type = CastleType.Castle;
		}

		[Fact]
		public void GuildCastleRankingsListTheGuildsMembersByScore()
		{
			// The player in Iron Wolves, whose guild data the guild screen loads; a guild season.
			Start();
			_server.State.Player["level"] = 12;
			_server.State.Player["guild_id"] = "g-3001";
			Assert.True(RunUntilStartupComplete());
			Engine.RunFor(2f);
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			// The login has just fetched the guild data: its 5-second throttle is set back.
			PassFetchThrottles();
			Tap(Town + "Guild");
			var wolves = _server.State.List("guilds", "guilds").OfType<JObject>().Single(x => (string)x["id"] == "g-3001");
			var members = wolves["members"].Select(x => (string)x["member_id"]).OrderBy(x => x);
			Assert.True(RunUntil(() => RemoteDataModel.Instance.Guild != null && RemoteDataModel.Instance.Guild.Members.Select(x => x.MemberId).OrderBy(x => x).SequenceEqual(members), 30f));
			Engine.PressKey(KeyCode.Escape);
			Engine.RunFor(3f);
			var koh = (StaticKoh)StaticDataModel.Instance.Get<IStaticKoh>(1);
			koh.Type = CastleType.Guild;

			Tap(Town + "Castle");
			Tap(ErrorOk);
			Tap(Castles + "WorldMapCastleView/RankingsButton");
			var rows = Object.FindObjectsOfType<GuildRankingsPopupCellView>().OrderBy(x => x.IndexLabel.text).Select(x => x.NameLabel.text + " " + x.AmountLabel.text);
			Assert.Equal(new[] { "Brenna 1,200", "Corvin 800", "Dagny 300" }, rows);
			koh.Type = CastleType.Castle;
		}

		[Fact]
		public void CastleTakenThenRewardsReportsAndRevenge()
		{
			StartAs(player => player["level"] = 12);
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			long gold = (long)_server.State.Player["soft_currency"];

			// The map with its intro; the act's castles from player/get-active-koh.
			Tap(Town + "Castle");
			Tap(ErrorOk);
			Assert.True(RunUntil(() => RemoteDataModel.Instance.KohCastles != null, 30f));
			Tap(Castles + "WorldMapCastleNodeContainer/WorldMapActNodeView(Clone)/castle_act1");

			// Corvin's castle attacked and won: it is the player's, and the map comes back to it.
			TapCastle("Corvin");
			Tap(Castles + "PopupManager/OverlayContainer/WorldMapCastleDetailsView_Container/WorldMapCastleDetailsView/EnterButton");
			Assert.Equal("p-2002", (string)_server.State.Section("player_pvp_battle")["match_player_id"]);
			Assert.Equal(0, _server.State.ResourceNow("koh_energy"));
			Tap(AutoBattleButton);
			Assert.True(RunUntil(() => (bool?)_server.State.Section("player_pvp_battle")["finished"] == true, 180f));
			Assert.Equal("p-1001", (string)_server.State.List("koh_castle_list", "castles")[0]["player_id"]);
			Assert.True(RunUntil(() => Object.FindObjectOfType<WorldMapCastleDetailsView>() != null && Object.FindObjectOfType<WorldMapCastleDetailsView>().AllyContainer.activeSelf, 60f));

			// No KOH energy left for a second attack.
			TapCastle("Brenna");
			Tap(Castles + "PopupManager/OverlayContainer/WorldMapCastleDetailsView_Container/WorldMapCastleDetailsView/EnterButton");
			Assert.Equal("You do not have enough energy.", GameObject.Find(ErrorBody).GetComponent<UILabel>().text);
			Tap(ErrorOk);

			// The last season's reward claimed.
			Tap(Castles + "WorldMapCastleView/RewardsButton");
			UICamera.SimulateTap(Object.FindObjectOfType<CastleRewardsPopupCellView>().ClaimButton.gameObject);
			Engine.RunFor(3f);
			Assert.True((long)_server.State.Player["soft_currency"] >= gold + 500);
			Assert.Empty(_server.State.List("koh_player_reward_list", "player_rewards"));
			Tap(Popups + "WorldMapCastleRewardsPopupView_Container/CastleRewardsPopupView(Clone)/CloseButton");

			// Reports, newest first: Eamon holds no castle; revenge on Dagny leads to hers.
			Tap(Castles + "WorldMapCastleView/ReportsButton");
			var reports = Object.FindObjectsOfType<CastleReportsPopupCellView>().OrderByDescending(x => x.transform.localPosition.y).ToList();
			Assert.Equal(new[] { "Eamon", "Dagny" }, reports.Select(x => x.AttackerNameLabel.text));
			UICamera.SimulateTap(reports.First(x => x.AttackerNameLabel.text == "Eamon").RevengeButton.gameObject);
			Engine.RunFor(3f);
			Assert.Equal("That player holds no castles now.", GameObject.Find(ErrorBody).GetComponent<UILabel>().text);
			Tap(ErrorOk);
			UICamera.SimulateTap(reports.First(x => x.AttackerNameLabel.text == "Dagny").RevengeButton.gameObject);
			Engine.RunFor(3f);
			UICamera.SimulateTap(Object.FindObjectOfType<CastleRevengePopupCellView>().ViewButton.gameObject);
			Assert.True(RunUntil(() => Object.FindObjectOfType<WorldMapCastleDetailsView>() != null && Object.FindObjectOfType<WorldMapCastleDetailsView>().PowerLabel.text == "380", 30f));
		}

		[Fact]
		public void ArenaFightWinsTrophiesAndPromotesToTheNextLeague()
		{
			StartAs(player => player["level"] = 5);
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			long gold = (long)_server.State.Player["soft_currency"];

			Tap(Town + "Pvp");

			// The league's item reward (iron ore) shows its details.
			UICamera.SimulateTap(GameObject.Find(Fight + "RewardsTable").GetComponentsInChildren<RewardIconLabelView>().Last().RewardButton.gameObject);
			Engine.RunFor(1f);
			Assert.Equal("Iron Ore", Object.FindObjectOfType<MaterialPopupView>().MaterialView.NameLabel.text);
			Tap(Popups + "Material_Container/MaterialPopupView(Clone)/CloseButton");
			Tap(Fight + "FindMatchButton");
			Assert.Equal("p-2001", (string)_server.State.Section("player_pvp_battle")["match_player_id"]);
			Tap(AutoBattleButton);

			// Brenna, the nearest in trophies, beaten: 80 + 30 trophies put the player in the silver league.
			Assert.True(RunUntil(() => GameObject.Find(Popups + "PvpLeaguePromotionView_Container") != null, 180f));
			Assert.Equal(110, (int)_server.State.Player["trophies"]);
			Assert.Equal(2, RemoteDataModel.Instance.Player.StaticLeagueId);
			// The bronze league's rewards the fight screen listed: 100 gold and its loot (100 gold, 3 iron ore).
			Assert.Equal(gold + 200, (long)_server.State.Player["soft_currency"]);
			Assert.Equal(1, (int)_server.State.Player["pvp_streak"]);

			// The arena's loot (iron ore) opens the reward popup; its header opens the opponent's profile.
			Engine.RunFor(1f);
			Tap(Popups + "Reward_Container/RewardPopupView(Clone)/HeaderInfoButton");
			Assert.Contains("Brenna", Label(Popups + "PlayerInfo_Container/PlayerInfoView(Clone)/ContentTable/Name"));
			Tap(Popups + "PlayerInfo_Container/PlayerInfoView(Clone)/CloseButton");
			Tap(Popups + "Reward_Container/RewardPopupView(Clone)/CloseButton");
			Assert.True(RunUntil(() => GameObject.Find(Fight + "FindMatchButton") != null, 60f));
		}
	}
}
