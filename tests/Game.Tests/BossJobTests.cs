using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The raid boss and personal boss jobs as the player runs them from the town.
	/// </summary>
	public class BossJobTests : GameTestBase
	{
		private const string Town = "MainContext/WorldContainer/TownContext/TownView/Buildings/";
		private const string PersonalMap = "MainContext/WorldContainer/WorldmapPersonalbossContext/";
		private const string PersonalDetails = PersonalMap + "PopupManager/OverlayContainer/WorldmapPersonalbossDetailsView_Container/WorldmapPersonalbossDetailsView/";
		private const string BossNode = "NodeContainer/WorldmapRaidbossNodeView(Clone)/Button";
		private const string ErrorPopup = Popups + "Error_Container/ErrorPopup(Clone)/";
		private const string RewardClose = Popups + "Reward_Container/RewardPopupView(Clone)/CloseButton";
		private const string RaidMap = "MainContext/WorldContainer/WorldmapRaidbossContext/";
		private const string RaidDetails = RaidMap + "PopupManager/OverlayContainer/WorldmapRaidbossDetailsView_Container/WorldmapRaidbossDetailsView/";
		private const string Battle = "MainContext/BattleContext/UIRoot/";
		private const string BuyAttempts = Popups + "AddDungeonAttempts_Container/AddDungeonAttemptsPopupView(Clone)/BuyAttemptsButton";

		/// <summary>
		/// A close while the reward popup still opens reveals it all; the next one closes.
		/// </summary>
		private static void CloseReward()
		{
			Tap(RewardClose);
			if (GameObject.Find(RewardClose) != null)
			{
				Tap(RewardClose);
			}
		}

		[Fact]
		public void BossMapsAreRefusedBelowTheirLevels()
		{
			StartToHome();
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			Assert.Null(GameObject.Find(Town + "PersonalBoss"));
			Tap(Town + "RaidBoss");
			Assert.Equal("Raid bosses appear at a higher level.", Label(ErrorPopup + "BodyLabel"));
		}

		[Fact]
		public void GuildRaidCountsEveryMembersDamageAndTheFallenBossRewardsTheRaiders()
		{
			StartAs(player =>
			{
				player["level"] = 12;
				player["guild_id"] = "g-3001";
				player["raid_boss_energy"] = 1;
			});
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");

			// The intro, then the boss with what the other wolves dealt this week.
			Tap(Town + "RaidBoss");
			Assert.Equal("Fight the raid boss with your guild: every member's damage counts.", Label(ErrorPopup + "BodyLabel"));
			Tap(ErrorPopup + "OkayButton");
			Assert.Equal("1500 / 20000", Label(RaidMap + "NodeContainer/WorldmapRaidbossNodeView(Clone)/ProgressBarLabel"));

			// A fight under autobattle brings the boss down.
			Tap(RaidMap + BossNode);
			Tap(RaidDetails + "EnterDungeonButton");
			Tap(Battle + "BattleStartView/AutoBattleButton");
			Assert.True(RunUntil(() => GameObject.Find(RewardClose) != null, 120f));
			JObject raid = (JObject)_server.State.List("guild_raids", "g-3001").Single();
			Assert.Equal(20000, (long)raid["battles"][0]["monsters"][0]["damage"]);
			Assert.Equal(1500, (long)raid["damage_contributions"].Single(x => (string)x["player_id"] == "p-1001")["damage"]);
			Assert.Equal(0, _server.State.ResourceNow("raid_boss_energy"));
			Assert.Equal(15, _server.State.Currency("personal_guild_currency"));
			CloseReward();

			// The rankings, most damage first; a row shows the member's player info.
			Tap(RaidMap + "WorldmapRaidbossView/RankingsButton");
			string rankings = Popups + "RaidbossRankings_Container/RaidbossRankingsPopupView(Clone)/ScrollView/Table/";
			Assert.Equal("Brenna", Label(rankings + "CellPrefab(Clone)/NameLabel"));
			Assert.Equal(4, GameObject.Find(rankings).transform.childCount);
			Tap(rankings + "CellPrefab(Clone)/Button");
			Assert.NotNull(GameObject.Find(Popups + "PlayerInfo_Container"));
			Tap(Popups + "PlayerInfo_Container/PlayerInfoView(Clone)/CloseButton");
			Tap(Popups + "RaidbossRankings_Container/RaidbossRankingsPopupView(Clone)/CloseButton");

			// The player's share of the fallen boss's rewards, claimed once.
			long gold = _server.State.Currency("soft_currency");
			Tap(RaidMap + "WorldmapRaidbossView/RewardsButton");
			Tap(Popups + "RaidbossRewards_Container/RaidbossRewardsPopupView(Clone)/ScrollView/Table/CellPrefab(Clone)/ClaimButton");
			Assert.True((bool)raid["battle_rewards"].Single()["claimed"]);
			Assert.Null(GameObject.Find(Popups + "Error_Container"));
			// 7.5 % of the battle's 500 gold and of its loot (100 gold, 3 iron ore), as the list shows them.
			Assert.Equal(gold + 37 + 7, _server.State.Currency("soft_currency"));
			Assert.NotNull(GameObject.Find(RewardClose));
		}

		[Fact]
		public void PersonalBossFightCountsTheDamageAndAttemptsAreBoughtWithGems()
		{
			StartAs(player => player["level"] = 12);
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			long gold = _server.State.Currency("soft_currency");

			// At the raid's level too, but in no guild.
			Tap(Town + "RaidBoss");
			Assert.Equal("Join a guild first.", Label(ErrorPopup + "BodyLabel"));
			Tap(ErrorPopup + "OkayButton");
			Tap(Town + "PersonalBoss");
			Assert.Equal("6000 / 6000", Label(PersonalMap + "NodeContainer/WorldmapRaidbossNodeView(Clone)/ProgressBarLabel"));

			// Details, then the one attempt of the day under autobattle, to the boss's time limit.
			Tap(PersonalMap + BossNode);
			Assert.Equal("1", Label(PersonalDetails + "AttemptsLabel"));
			Tap(PersonalDetails + "EnterDungeonButton");
			Tap(Battle + "BattleStartView/AutoBattleButton");
			Assert.True(RunUntil(() => GameObject.Find(RewardClose) != null, 120f));
			JObject boss = (JObject)_server.State.List("player_raid_boss_dungeon", "battles").Single()["monsters"].Single();
			long damage = (long)boss["damage"];
			Assert.InRange(damage, 1, 5000);
			Assert.Equal(gold + 300 * damage / 6000, _server.State.Currency("soft_currency"));
			CloseReward();
			Assert.Equal((6000 - damage) + " / 6000", Label(PersonalMap + "NodeContainer/WorldmapRaidbossNodeView(Clone)/ProgressBarLabel"));

			// No attempt left: the details offer to buy more; too few gems is refused.
			Tap(PersonalMap + BossNode);
			Assert.Null(GameObject.Find(PersonalDetails + "EnterDungeonButton"));
			_server.State.Player["hard_currency"] = 10;
			Tap(PersonalDetails + "AddAttemptsButtonDungeonButton");
			Tap(BuyAttempts);
			Assert.Equal("You do not have enough gems.", Label(ErrorPopup + "BodyLabel"));
			Tap(ErrorPopup + "OkayButton");

			// From the attempts widget, with gems enough.
			_server.State.Player["hard_currency"] = 100;
			Tap("MainContext/NavContext/NavTopBarView/PersonalBossAttemptsWidget/PlusButton");
			Tap(BuyAttempts);
			Assert.Equal(75, _server.State.Currency("hard_currency"));
			Assert.Equal(0, (int)_server.State.List("player_raid_boss_dungeon", "cooldown_info").Single()["num_attempted"]);
			Assert.Equal("1/1", Label("MainContext/NavContext/NavTopBarView/PersonalBossAttemptsWidget/Label"));

			// The bought attempt, left from the pause popup: the damage so far counts.
			Tap(PersonalMap + BossNode);
			Tap(PersonalDetails + "EnterDungeonButton");
			Tap(Battle + "BattleStartView/AutoBattleButton");
			Tap(Battle + "BattleHudView/PauseButton");
			Tap(Popups + "PauseDungeon_Container/PauseDungeonPopupView(Clone)/QuitButton");
			Assert.True(RunUntil(() => GameObject.Find(PersonalMap + BossNode) != null, 30f));
			Assert.Equal(0, (long)_server.State.List("player_raid_boss_dungeon", "battles").Parent.Parent["time_entered"]);
			Assert.True((long)boss["damage"] > damage);
		}
	}
}
