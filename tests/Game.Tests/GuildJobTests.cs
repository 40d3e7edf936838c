/*
 * Drives the guild screens end to end on the seeded server state. Each test taps scene paths built
 * from the constants below. It then checks both the client's RemoteDataModel and the server's raw
 * JSON, which SeededGuild reads straight from the server's guild list. OpenGuild passes the fetch
 * throttles before tapping the Guild building, so the screen's guild fetch is not skipped.
 * TapMember and TapRank pick a cell by its label text, because every cell instance carries the
 * same (Clone) name and a path cannot tell them apart. Every helper runs the engine for a few
 * seconds after a tap so replies and popups settle before the asserts.
 */
using System.Linq;
using Assets.scripts.mastermind.hol.guild.member.members;
using Assets.scripts.mastermind.hol.guild.popups;
using mastermind.hol.gamedata.models;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The guild jobs from the town's Guild building: the join view (list, search, guild info,
	/// requests and auto-join), creating a guild, the member view's edits, wall and leaving, and
	/// a leader's handling of join requests and members, against the seeded guilds.
	/// </summary>
	public class GuildJobTests : GameTestBase
	{
		/// <summary>
		/// Path prefixes for GameObject.Find. The tests tell whether the player is in a guild by
		/// which of the join view and the member view is present.
		/// </summary>
		private const string Guild = "MainContext/ContentContainer/GuildContext/GuildView/";
		private const string Join = Guild + "GuildJoinView/";
		private const string Member = Guild + "GuildMemberView/";
		/// <summary>
		/// Popups comes from GameTestBase. The popup paths end in (Clone) because Unity names an
		/// instantiated prefab that way.
		/// </summary>
		private const string Create = Popups + "GuildCreate_Container/CreateGuildPopup(Clone)/";
		private const string Confirm = Popups + "Confirmation_Container/ConfirmationPopupView(Clone)/ConfirmButton";
		private const string PlayerInfo = Popups + "PlayerInfo_Container/PlayerInfoView(Clone)/";
		private const string ErrorBody = Popups + "Error_Container/ErrorPopup(Clone)/BodyLabel";
		private const string ErrorOk = Popups + "Error_Container/ErrorPopup(Clone)/OkayButton";

		[Fact]
		public void JoinViewSearchesShowsGuildInfoRecordsARequestAndAutoJoins()
		{
			StartToHome();
			// The home news popup is closed before the town's Guild building is tapped.
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			OpenGuild();
			Assert.Null(GameObject.Find(Member));
			// A player with no guild sees the join view listing the two seeded guilds, and no
			// member view.
			Assert.Equal(2, GameObject.Find(Join + "ScrollView/Table").transform.childCount);

			// Searching "oak" narrows the table to a single cell, so the one (Clone) path below is
			// unambiguous.
			Type(Join + "SearchInput", "oak");
			Tap(Join + "SearchButton");
			Assert.Equal("[OAK] Silver Oaks", Label(Join + "ScrollView/Table/GuildJoinCellView(Clone)/NameLabel"));
			Tap(Join + "ScrollView/Table/GuildJoinCellView(Clone)/GuildInfoButton");
			Assert.Equal("Leader: [OAK] Eamon", Label(Popups + "GuildInfoPopupView_Container/GuildInfoPopupView(Clone)/LeaderLabel"));
			// A request to this guild only records a join request on the server. The answer comes
			// back in the error popup's body, and the player stays out of any guild.
			Tap(Popups + "GuildInfoPopupView_Container/GuildInfoPopupView(Clone)/RequestButton");
			Assert.Equal("Your request to join is waiting for an answer.", Label(ErrorBody));
			Assert.False(RemoteDataModel.Instance.Player.IsGuildMember);
			// p-1001 is the test player's id, the same id the leader test seeds as a member.
			Assert.Contains(SeededGuild("g-3002")["join_requests"], x => (string)x["requester_id"] == "p-1001");
			Tap(ErrorOk);

			// An empty search is the join list again (past the fetch's throttle); Iron Wolves admits at once.
			PassFetchThrottles();
			Type(Join + "SearchInput", string.Empty);
			Tap(Join + "SearchButton");
			Assert.Equal(2, GameObject.Find(Join + "ScrollView/Table").transform.childCount);
			// Both cells share one path, so the first listed cell's JoinButton is tapped. The
			// asserts below show that cell is g-3001.
			Tap(Join + "ScrollView/Table/GuildJoinCellView(Clone)/JoinButton");
			Assert.NotNull(GameObject.Find(Member));
			Assert.Equal("g-3001", (string)_server.State.Player["guild_id"]);
			// Joining another guild also clears the player's pending request at g-3002.
			Assert.Empty(SeededGuild("g-3002")["join_requests"]);
			Assert.Equal("Raid at dusk.", Label(Member + "MembersView/MotdLabel"));

			// A plain member may not edit the message of the day, nor see the managers' controls.
			Assert.False(GameObject.Find(Member + "MembersView/MotdLabelButton").GetComponent<UIButton>().isEnabled);
			Assert.Null(GameObject.Find(Member + "ManageView"));
			Assert.Null(GameObject.Find(Member + "ManageTabButton"));
		}

		[Fact]
		public void CreatingAGuildTakesItsPriceThenTheLeaderEditsPostsAndLeaves()
		{
			StartToHome();
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			// The gold is read from the server before anything else, so the test can prove both
			// refused names cost nothing.
			long gold = (long)_server.State.Player["soft_currency"];
			OpenGuild();

			// A name too short never reaches the server; a name taken is refused by it.
			Tap(Join + "CreateGuildButton");
			Type(Create + "NameInputField", "Al");
			Tap(Create + "CreateButton");
			Assert.Equal("That guild name is too short.", Label(ErrorBody));
			Tap(ErrorOk);
			// This name differs from a seeded guild's name only in case, and it is still treated
			// as taken.
			Type(Create + "NameInputField", "iron wolves");
			Tap(Create + "CreateButton");
			Assert.Equal("Another guild already has that name.", Label(ErrorBody));
			Tap(ErrorOk);
			Assert.Equal(gold, (long)_server.State.Player["soft_currency"]);

			// The create popup closes after each error, so it is opened again for the valid name.
			Tap(Join + "CreateGuildButton");
			Type(Create + "NameInputField", "Aldric Hall");
			Tap(Create + "CreateButton");
			Assert.Equal("Aldric Hall", Label(Member + "MembersView/NameLabel"));
			// The client model, already updated from the create reply, is compared with the server
			// gold read before the attempts.
			Assert.Equal(gold - 1000, RemoteDataModel.Instance.Player.SoftCurrency);

			Tap(Member + "MembersView/MotdLabelButton");
			Type(Member + "MembersView/MotdInput", "Meet at the gate");
			Tap(Member + "ManageTabButton");
			Tap(Member + "ManageView/RecruitmentMsgButton");
			Type(Member + "ManageView/RecruitmentMsgInput", "Friendly folk wanted");
			Tap(Member + "ManageView/EditGuildTagButton");
			// Edit on the untouched input, which shows the hint, sends nothing and keeps the popup.
			Tap(Popups + "EditGuildTagPopupView_Container/EditGuildTagPopupView(Clone)/EditButton");
			Type(Popups + "EditGuildTagPopupView_Container/EditGuildTagPopupView(Clone)/GuildTagInput", "ALD");
			Tap(Popups + "EditGuildTagPopupView_Container/EditGuildTagPopupView(Clone)/EditButton");
			// A new guild starts with auto-join off, so one tap turns it on, as the assert below
			// expects.
			Tap(Member + "ManageView/AutoJoinToggle");
			// The four settings are compared as one array, so a single mismatch shows every value.
			// The tag is also checked on the player model, which carries its guild's tag.
			var guild = RemoteDataModel.Instance.Guild;
			Assert.Equal(new object[] { "Meet at the gate", "Friendly folk wanted", "ALD", true }, new object[] { guild.Motd, guild.RecruitmentMsg, guild.GuildTag, guild.Autojoin });
			Assert.Equal("ALD", RemoteDataModel.Instance.Player.GuildTag);

			// No send button is tapped; typing into the post input posts it. The created guild is
			// looked up as g-3003, the id after the two seeded guilds.
			Type(Member + "PostsView/PostInput", "Hello hall");
			Assert.Equal("Hello hall", (string)SeededGuild("g-3003")["wall_posts"][0]["post"]);
			// The single post's delete asks for confirmation before the server removes it.
			Tap(Member + "PostsView/ScrollView/Table/GuildPostsCellView(Clone)/DeleteButton");
			Tap(Confirm);
			Assert.Empty(SeededGuild("g-3003")["wall_posts"]);
			Assert.Null(GameObject.Find(Member + "PostsView/ScrollView/Table/GuildPostsCellView(Clone)"));

			// The last member leaving ends the guild.
			Tap(Member + "MembersView/LeaveGuildButton");
			Tap(Confirm);
			Assert.NotNull(GameObject.Find(Join));
			// SeededGuild gives null when no guild has the id, which is how removal is checked.
			Assert.Null(SeededGuild("g-3003"));
		}

		[Fact]
		public void ALeaderAnswersJoinRequestsKicksPromotesAndHandsOverTheLead()
		{
			// The player leads Iron Wolves from the start (Brenna an officer).
			StartAs(player =>
			{
				// This runs before the game starts. The first seeded member drops to rank 2 and
				// the player is added at rank 1. The final member list confirms that 1 is leader,
				// 2 officer and 3 member.
				var members = (JArray)SeededGuild("g-3001")["members"];
				members[0]["rank_id"] = 2;
				members.Add(new JObject { ["member_id"] = "p-1001", ["rank_id"] = 1, ["guild_restock_currency"] = 0, ["time_joined"] = "2026-09-01T10:00:00Z" });
				player["guild_id"] = "g-3001";
			});
			Tap(Popups + "HomeNewsPopupView_Container/HomeNewsPopupView(Clone)/CloseButton");
			// The JObject is kept so later asserts read the same object the server edits in place.
			JObject wolves = SeededGuild("g-3001");
			OpenGuild();

			Tap(Member + "ManageTabButton");

			// Preview, approve Fenna (she leaves Silver Oaks), deny the rest.
			Tap(Member + "ManageView/RequestsContainer/RequestsTable/GuildRequesterCellView(Clone)/PreviewButton");
			Assert.Equal("[OAK] Fenna", Label(PlayerInfo + "ContentTable/Name"));
			Tap(PlayerInfo + "CloseButton");
			// Approving admits the requester and removes her from her old guild. DenyAll then
			// clears every request left.
			Tap(Member + "ManageView/RequestsContainer/RequestsTable/GuildRequesterCellView(Clone)/ApproveButton");
			Tap(Member + "ManageView/DenyAllButton");
			Assert.Empty(wolves["join_requests"]);
			Assert.DoesNotContain(SeededGuild("g-3002")["members"], x => (string)x["member_id"] == "p-2005");
			// Five members: the seeded ones plus the player and the approved requester, before the
			// kick below.
			Assert.Equal(5, RemoteDataModel.Instance.Guild.Members.Count);

			// A kick, a demotion to rank 3 and the handover of the lead each pass through their
			// own confirm or close step. The handover demotes the player to rank 2.
			TapMember("Dagny");
			Tap(PlayerInfo + "ContentTable/GuildButtonContainer/KickButton");
			Tap(Confirm);
			TapMember("Corvin");
			Tap(PlayerInfo + "ContentTable/GuildButtonContainer/ChangeRankButton");
			TapRank("Member");
			Tap(Popups + "GuildChangeRank_Container/ChangeRank(Clone)/CloseButton");
			TapMember("Brenna");
			Tap(PlayerInfo + "ContentTable/GuildButtonContainer/ChangeRankButton");
			TapRank("Leader");
			Tap(Popups + "GuildChangeLeader_Container/ChangeLeader(Clone)/ConfirmButton");
			// The final order is the new leader at 1, a demoted member at 3, the player at 2 and
			// the approved requester at 3. The kicked member is gone.
			Assert.Equal("p-2001 1, p-2002 3, p-1001 2, p-2005 3", string.Join(", ", wolves["members"].Select(x => x["member_id"] + " " + x["rank_id"])));

			// An officer may not change the guild's settings.
			Assert.NotNull(GameObject.Find(Member + "ManageView/DenyAllButton"));
			Assert.Null(GameObject.Find(Member + "ManageView/EditGuildTagButton"));
		}

		private static void OpenGuild()
		{
			// The throttle is passed first; otherwise the guild screen's fetch would be skipped as
			// too recent.
			PassFetchThrottles();
			Tap("MainContext/WorldContainer/TownContext/TownView/Buildings/Guild");
		}

		private JObject SeededGuild(string id)
		{
			// Reads the server's guild list directly. FirstOrDefault gives null for an unknown or
			// deleted id.
			return _server.State.List("guilds", "guilds").OfType<JObject>().FirstOrDefault(x => (string)x["id"] == id);
		}

		private static void TapMember(string name)
		{
			// Single throws when the name is missing or appears twice, so that fails the test at
			// once.
			UICamera.SimulateTap(GameObject.Find(Member + "MembersView/ScrollView/Table").GetComponentsInChildren<GuildMemberCellView>().Single(x => x.Name.text == name).Button.gameObject);
			Engine.RunFor(3f);
		}

		private static void TapRank(string rank)
		{
			// Chooses the rank by its label text in the change-rank popup, then lets the change
			// settle.
			UICamera.SimulateTap(GameObject.Find(Popups + "GuildChangeRank_Container/ChangeRank(Clone)").GetComponentsInChildren<GuildChangeRankCellView>().Single(x => x.Name.text == rank).Toggle.gameObject);
			Engine.RunFor(3f);
		}
	}
}
