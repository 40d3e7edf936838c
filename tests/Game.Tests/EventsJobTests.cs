using System.Linq;
using Assets.scripts.mastermind.hol.events;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The events, leaderboards, event goals and daily quests as the player reaches them from the
	/// bottom bar, against the server stand-in's seeded leagues (events.json).
	/// </summary>
	public class EventsJobTests : GameTestBase
	{
		private const string Bar = "MainContext/NavContext/NavBottomBarView/";
		private const string Events = "MainContext/ContentContainer/EventsContext/EventsView/";
		private const string League = Events + "LeagueView/";
		private const string Rows = League + "RankingsView/ScrollView/Table/";
		private const string Details = League + "GoalsView/DetailsView/";
		private const string Quests = Popups + "DailyQuests_Container/DailyQuestsPopupView(Clone)/GoalTable/";
		private const string WorldMap = "MainContext/WorldContainer/WorldmapContext/";
		private const string Back = "MainContext/NavContext/NavTopBarView/BackButtonWidget/Button";

		private static GameObject[] Children(string path)
		{
			return GameObject.Find(path).transform.Cast<Transform>().Select(x => x.gameObject).Where(x => x.activeSelf).ToArray();
		}

		private static string Label(GameObject cell, string child)
		{
			return cell.transform.Find(child).GetComponent<UILabel>().text;
		}

		/// <summary>
		/// Opens the events from the bottom bar (or the list by another button) and one event of the
		/// list; returns the list's names.
		/// </summary>
		private static string[] OpenEvent(int index, string button = Bar + "EventsButton")
		{
			Tap(button);
			GameObject[] cells = Children(Events + "MainView/ScrollView/Table");
			UICamera.SimulateTap(cells[index].transform.Find("Button").gameObject);
			Engine.RunFor(3f);
			return cells.Select(x => Label(x, "NameLabel")).ToArray();
		}

		[Fact]
		public void EventsListTheLeaguesAndALeagueShowsRanksPagesGoalsAndItsShowMe()
		{
			StartToHome();
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");

			Assert.Equal(new[] { "Weekly league", "Guild league", "Autumn league" }, OpenEvent(0));
			Assert.Equal("Weekly league", Label(League + "HeaderLabel"));
			Assert.Equal("5", Label(League + "OwnRankView/YourRankLabel"));
			Tap(League + "RankingsTab");
			Assert.Equal(new[] { "1.", "2.", "3.", "4.", "5.", "" }, Children(Rows).Select(x => Label(x, "ContentContainer/RankLabel")));

			UICamera.SimulateTap(Children(Rows).Last().transform.Find("GetNextPageContainer/GetNextPageButton").gameObject);
			Engine.RunFor(2f);
			Assert.Equal("6.", Label(Children(Rows).Single(), "ContentContainer/RankLabel"));
			Assert.Equal("Fenna", Label(Children(Rows).Single(), "ContentContainer/IconNameTable/NameLabel"));
			Tap(Rows + "EventsRankingCellView(Clone)/ContentContainer/Button");
			Assert.Equal("[OAK] Fenna", Label(Popups + "PlayerInfo_Container/PlayerInfoView(Clone)/ContentTable/Name"));
			Tap(Popups + "PlayerInfo_Container/PlayerInfoView(Clone)/CloseButton");

			// Back on the list, the guild league's first row opens that guild's info.
			OpenEvent(1, Back);
			Tap(League + "RankingsTab");
			Tap(Rows + "EventsRankingCellView(Clone)/ContentContainer/Button");
			Assert.Equal("Leader: [WOLF] Brenna", Label(Popups + "GuildInfoPopupView_Container/GuildInfoPopupView(Clone)/LeaderLabel"));
			Tap(Popups + "GuildInfoPopupView_Container/GuildInfoPopupView(Clone)/CloseButton");
			OpenEvent(0, Back);

			// The top reward is a treasure chest: its preview lists what it may hold.
			Tap(League + "OwnRankView/TopRewardButton");
			Assert.Equal(4, Children(Popups + "LootView_Container/LootView(Clone)/ScrollView/Grid").Length);
			Tap(Popups + "LootView_Container/LootView(Clone)/CloseButton");

			// Win 5 dungeons, 1 of 5 done: no claim, only "show me", which leads to the world map.
			UICamera.SimulateTap(Children(League + "GoalsView/ScrollView/Table")[1].transform.Find("GoalButton").gameObject);
			Engine.RunFor(1f);
			Assert.Equal("1/5", Label(Details + "ProgressLabel"));
			Assert.Null(GameObject.Find(Details + "ClaimButton"));
			Tap(Details + "ShowMeButton");
			Assert.True(RunUntil(() => GameObject.Find(WorldMap + "WorldMapNodeContainer") != null, 30f));
			// A goal of any dungeon opens the available dungeon listed last, the watch tower (power 120).

			// The league's "show me" takes the first goal still to play, the forest road's.
			// (the dungeon panel shows the forest road's recommended power, not the goblin camp's).
			string power = WorldMap + "PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/RecommendedDifficultyLabel";
			Assert.Equal("120", Label(power));
			OpenEvent(0);
			Tap(League + "ShowMeButton");
			Assert.True(RunUntil(() => GameObject.Find(power).GetComponent<UILabel>().text == "100", 30f));

			// Daily quest "upgrade equipment", not done: no claim, only "go", which closes the
			// quests for the heroes screen.
			Tap(Bar + "QuestsButton");
			Assert.False(Children(Quests)[1].transform.Find("ClaimButton").gameObject.activeSelf);
			UICamera.SimulateTap(Children(Quests)[1].transform.Find("ViewButton").gameObject);
			Assert.True(RunUntil(() => GameObject.Find(Popups + "DailyQuests_Container") == null, 10f));
			Assert.NotNull(GameObject.Find("MainContext/ContentContainer/HeroesContext"));
			Assert.Null(GameObject.Find(WorldMap + "WorldMapNodeContainer"));
		}

		[Fact]
		public void AWonDungeonCountsTowardsGoalsWhichAreThenClaimedFromTheEventAndTheDailyQuests()
		{
			StartToHome();
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Pve");
			Tap(WorldMap + "WorldMapNodeContainer/WorldMapActNodeView(Clone)/act1");
			Tap(WorldMap + "WorldMapNodeContainer/WorldMapNormalNodeView(Clone)/forest_road");
			Tap(WorldMap + "PopupManager/OverlayContainer/WorldMapDungeonView_Container/WorldMapDungeonView/EnterDungeonButton");
			Tap("MainContext/BattleContext/UIRoot/BattleStartView/AutoBattleButton");
			string rewardClose = Popups + "Reward_Container/RewardPopupView(Clone)/CloseButton";
			Assert.True(RunUntil(() => GameObject.Find(rewardClose) != null, 240f));
			while (GameObject.Find(rewardClose) != null)
			{
				Tap(rewardClose);
			}

			// Daily quest "win 3 dungeons" (2 of 3 before) can now be claimed.
			long gold = RemoteDataModel.Instance.Player.SoftCurrency;
			Tap(Bar + "QuestsButton");
			Tap(Quests + "DailyQuestsCellView(Clone)/ClaimButton");
			Assert.True(RunUntil(() => GameObject.Find(Popups + "Reward_Container") != null, 10f));
			Assert.Equal(gold + 200, RemoteDataModel.Instance.Player.SoftCurrency);
			Assert.Equal(new[] { "Smith" }, Children(Quests).Select(x => Label(x, "TitleLabel")));
			Object.Destroy(GameObject.Find(Popups + "Reward_Container"));
			Object.Destroy(GameObject.Find(Popups + "DailyQuests_Container"));

			// Event goal "clear the forest road" is done: claim it from its details.
			long gems = RemoteDataModel.Instance.Player.HardCurrency;
			OpenEvent(0);
			Assert.Equal("1/1", Label(Details + "ProgressLabel"));
			Assert.Equal(4, _server.State.List("events", "standings").Single(x => (int)x["static_leaderboard_id"] == 9101).Value<int>("score"));
			Tap(Details + "ClaimButton");
			Assert.True(RunUntil(() => GameObject.Find(Popups + "Reward_Container") != null, 10f));
			Assert.Equal(gems + 10, RemoteDataModel.Instance.Player.HardCurrency);
			Assert.True(RemoteDataModel.Instance.PlayerGoalList.Goals.Single(x => x.StaticGoalId == 8101).RewardClaimed);
		}

		[Fact]
		public void AnEndedLeaguesRewardIsClaimedOnceAndAGoalNotDoneIsRefused()
		{
			StartToHome();
			long gold = RemoteDataModel.Instance.Player.SoftCurrency;
			OpenEvent(2);

			Assert.Equal("2", Label(League + "OwnRankView/YourRankLabel"));
			Tap(League + "RewardsView/FinalView/ClaimRewardsButton");
			Assert.Equal(gold + 1000, RemoteDataModel.Instance.Player.SoftCurrency);
			Assert.True(RemoteDataModel.Instance.LeaderboardInfoList.Leaderboards.Single(x => x.StaticLeaderboardId == 9103).RewardsClaimed);
			Assert.Null(GameObject.Find(League + "RewardsView/FinalView/ClaimRewardsButton"));

			// The daily quest "upgrade equipment" is not done: the server refuses its claim.
			var signal = Signal<ClaimGoalRewardSignal>();
			signal.Dispatch(StaticDataModel.Instance.Get<IStaticGoal>(8012));
			Assert.True(RunUntil(() => GameObject.Find(Popups + "Error_Container/ErrorPopup(Clone)") != null, 10f));
			Assert.Equal("This reward cannot be claimed yet.", Label(Popups + "Error_Container/ErrorPopup(Clone)/BodyLabel"));
			Assert.False(_server.State.List("player_goal_list", "goals").OfType<JObject>().Single(x => (int)x["static_goal_id"] == 8012).Value<bool>("reward_claimed"));
		}
	}
}
