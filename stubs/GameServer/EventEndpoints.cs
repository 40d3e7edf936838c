// Stand-in for the game's server: the events' leaderboards (standings, pages, the final reward of
// an ended league) and the progress that a won dungeon makes on goals and leagues. The other
// players' and guilds' rows are the plain seed of events.json; the player's own standing is kept
// in the player's state (section "events") and ranked among them by score.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class EventEndpoints
	{
		public static void Register(GameServer server)
		{
			PlayerState state = server.State;
			StaticData staticData = server.StaticData;
			JObject seed = GameServer.Seed("events.json");
			JArray standings = state.List("events", "standings");
			foreach (JProperty own in ((JObject)seed["player"]).Properties())
			{
				var standing = (JObject)own.Value.DeepClone();
				standing["static_leaderboard_id"] = int.Parse(own.Name);
				standings.Add(standing);
			}

			server.Route("leaderboard", request => GetAll(state, staticData, seed));
			server.Route("leaderboard/get-page", request =>
			{
				Board board = Boards(state, staticData, seed).FirstOrDefault(x => x.Name == request.StringParam(0));
				int page = request.IntParam(1);
				if (board == null || page < 0 || page * board.PageSize >= Math.Max(1, board.Rows.Count))
				{
					return Reply.Failed("INVALID_REQUEST");
				}

				return Reply.Results(board.Page(page));
			});
			server.Route("leaderboard/claim-reward", request => ClaimReward(state, staticData, seed, request));
		}

		/// <summary>
		/// The player's standing on every league that runs, or that ended while the player had a
		/// standing on it, the first page of each, and the goals.
		/// </summary>
		private static Reply GetAll(PlayerState state, StaticData staticData, JObject seed)
		{
			List<Board> boards = Boards(state, staticData, seed);
			var results = new List<JObject>
			{
				new JObject { ["client_type"] = "leaderboard_info_list", ["leaderboards"] = new JArray(boards.Select(x => x.Info())) },
				state.Model("player_goal_list"),
			};
			results.AddRange(boards.Select(x => x.Page(0)));
			return Reply.Results(results.ToArray());
		}

		/// <summary>
		/// The reward tier of the player's final rank on an ended league, granted once.
		/// </summary>
		private static Reply ClaimReward(PlayerState state, StaticData staticData, JObject seed, Request request)
		{
			Board board = Boards(state, staticData, seed).FirstOrDefault(x => x.Name == request.StringParam(0));
			var tier = board == null || board.Active || board.Own == null || board.Own.Value<bool>("rewards_claimed") ? null
				: staticData.Rows("leaderboard_tier", "leaderboard_id", board.StaticId)
					.FirstOrDefault(x => StaticData.Number(x, "min_rank") <= board.Rank && StaticData.Number(x, "max_rank") >= board.Rank);
			if (tier == null)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			var flashInfo = new FlashInfo();
			JObject source = FlashInfo.Source("event");
			source["leaderboard_id"] = board.StaticId;
			Rewards.LootGroup(state, staticData, StaticData.Number(tier, "loot_category_group_id"), source, flashInfo);
			board.Own["rewards_claimed"] = true;
			return Reply.Results(state.Model("player"), state.Model("player_item_list"), state.Model("player_equipment_list"),
				new JObject { ["client_type"] = "leaderboard_info_list", ["leaderboards"] = new JArray(Boards(state, staticData, seed).Select(x => x.Info())) },
				flashInfo.ToModel());
		}

		/// <summary>
		/// A won dungeon counts once towards each unfinished fight goal that asks for no other
		/// dungeon (and no other source), and adds one to the player's score on each running
		/// player league.
		/// </summary>
		public static void DungeonWon(PlayerState state, StaticData staticData, int dungeonId)
		{
			foreach (JObject goal in state.List("player_goal_list", "goals").OfType<JObject>().Where(x => !x.Value<bool>("reward_claimed")))
			{
				var staticGoal = staticData.Row("goal", "id", goal.Value<int>("static_goal_id"));
				var constraints = JArray.Parse((string)StaticData.Value(staticGoal, "requirement_constraints") ?? "[]");
				if ((string)StaticData.Value(staticGoal, "requirement_type") == "Fight"
					&& goal.Value<int>("target_quantity") < StaticData.Number(staticGoal, "requirement_quantity")
					&& constraints.All(x => (string)x["type"] == "Dungeon" && x["values"].Any(v => (int)v == dungeonId)))
				{
					goal["target_quantity"] = goal.Value<int>("target_quantity") + 1;
				}
			}

			long now = (long)PlayerState.Now;
			foreach (JObject own in state.List("events", "standings").OfType<JObject>())
			{
				var leaderboard = staticData.Row("leaderboard", "id", own.Value<int>("static_leaderboard_id"));
				if ((string)StaticData.Value(leaderboard, "entity") == "Player" && WindowStart(staticData, leaderboard, now, out _))
				{
					own["score"] = own.Value<long>("score") + 1;
				}
			}
		}

		/// <summary>
		/// Whether the league's event runs now; start is when its running (or else last) window
		/// began, or -1 before the first.
		/// </summary>
		private static bool WindowStart(StaticData staticData, Dictionary<string, object> leaderboard, long now, out long start)
		{
			return StaticData.EventRuns(staticData.Row("event", "tag", StaticData.Value(leaderboard, "limited_tag")), now, out start);
		}

		private static List<Board> Boards(PlayerState state, StaticData staticData, JObject seed)
		{
			long now = (long)PlayerState.Now;
			var boards = new List<Board>();
			foreach (JProperty rows in ((JObject)seed["rows"]).Properties())
			{
				var leaderboard = staticData.Row("leaderboard", "id", int.Parse(rows.Name));
				JObject own = state.List("events", "standings").OfType<JObject>().FirstOrDefault(x => x.Value<string>("static_leaderboard_id") == rows.Name);
				bool active = WindowStart(staticData, leaderboard, now, out long start);
				if (start >= 0 && (active || own != null))
				{
					boards.Add(new Board(state, leaderboard, active, start, own, (JArray)rows.Value, seed.Value<int>("page_size")));
				}
			}

			return boards;
		}

		/// <summary>
		/// One league in its current (or last) window: its rows ranked by score, the player's
		/// among them when the player has a standing.
		/// </summary>
		private sealed class Board
		{
			public readonly int StaticId;
			public readonly string Name;
			public readonly bool Active;
			public readonly JObject Own;
			public readonly List<JObject> Rows;
			public readonly int PageSize;
			public readonly int Rank;
			private readonly long _score;

			public Board(PlayerState state, Dictionary<string, object> leaderboard, bool active, long start, JObject own, JArray rows, int pageSize)
			{
				StaticId = (int)StaticData.Number(leaderboard, "id");
				Name = StaticData.Value(leaderboard, "name") + "-" + start;
				Active = active;
				Own = own;
				PageSize = pageSize;
				Rows = rows.OfType<JObject>().Select(x => (JObject)x.DeepClone()).ToList();
				if (own != null)
				{
					Rows.Add(new JObject { ["id"] = state.Player["id"], ["entity_name"] = state.Player["player_name"], ["guild_tag"] = state.Player["guild_tag"], ["score"] = own["score"] });
				}

				Rows = Rows.OrderByDescending(x => x.Value<long>("score")).ToList();
				for (int i = 0; i < Rows.Count; i++)
				{
					Rows[i]["rank"] = i + 1;
				}

				JObject mine = Rows.FirstOrDefault(x => own != null && (string)x["id"] == (string)state.Player["id"]);
				Rank = mine == null ? 0 : mine.Value<int>("rank");
				_score = mine == null ? 0 : mine.Value<long>("score");
			}

			public JObject Info()
			{
				return new JObject
				{
					["lb_name"] = Name,
					["static_leaderboard_id"] = StaticId,
					["rank"] = Rank,
					["score"] = _score,
					["rewards_claimed"] = Own != null && Own.Value<bool>("rewards_claimed"),
				};
			}

			public JObject Page(int page)
			{
				return new JObject
				{
					["client_type"] = "leaderboard_page",
					["lb_name"] = Name,
					["page_number"] = page,
					["has_next_page"] = (page + 1) * PageSize < Rows.Count,
					["items"] = new JArray(Rows.Skip(page * PageSize).Take(PageSize)),
				};
			}
		}
	}
}
