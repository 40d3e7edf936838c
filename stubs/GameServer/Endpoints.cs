// Stand-in for the game's server: its endpoints, one handler each, registered in the server's table
// of path → handler. Paths are those the client's server commands name (relative to the first
// ServerUrl, or to the picker host for list-servers); parameters are the command's "params" in
// order. Each handler applies the plain effect of the request to the player's state and answers
// with the models it changed; errors are codes the client looks up in its error strings.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class Endpoints
	{
		public static void Register(GameServer server)
		{
			PlayerState state = server.State;
			StaticData staticData = server.StaticData;

			// Startup: server picker, metadata, static data, client logs.
			server.Route("server-picker/clientutil/list-servers", request => Reply.Output(new JArray(state.ServerNames)));
			server.Route("clientutil/get-game-metadata", request => Reply.Output(server.GameMetadata()));
			server.Route("static-data/*", request => request.Tail == staticData.Version
				? Reply.Bytes(staticData.Bytes)
				: Reply.NotFound("no static data version " + request.Tail));
			server.Route("clientutil/log-msg", request => Log(server, request));
			server.Route("clientutil/batch-log-msg", request => Log(server, request));

			// Player.
			server.Route("player/login", request => Login(state, staticData));
			server.Route("player/get-player-info", request => GetPlayerInfo(state, request));
			server.Route("player/claim-goal-reward", request => ClaimGoalReward(state, staticData, request));
			server.Route("player/refill-resource", request => RefillResource(state, staticData, request));
			server.Route("player/finish-tutorial", request =>
			{
				state.Player["tutorial_complete"] = true;
				return Reply.Results(state.Model("player"));
			});

			// Story dungeons (normal game mode).
			server.Route("dungeon/enter", request => DungeonEndpoints.Enter(state, staticData, request));
			server.Route("dungeon/finish", request => DungeonEndpoints.Finish(state, staticData, request));
			server.Route("dungeon/quit", request => DungeonEndpoints.Quit(state, request));

			// Third-party sign-in links of the user (device account).
			server.Route("user/update-third-party-player-id", request => UpdateThirdPartyPlayerId(state, request));
			ChatEndpoints.Register(server);
			StoreEndpoints.Register(server);
			NavigationEndpoints.Register(server);
			PvpEndpoints.Register(server);
			HeroEndpoints.Register(server);
			DungeonEndpoints.Register(server);
			EventEndpoints.Register(server);
			GuildEndpoints.Register(server);
			BossEndpoints.Register(server);
			LifecycleEndpoints.Register(server);
		}

		private static Reply Log(GameServer server, Request request)
		{
			server.ClientLog.Add(request.Params);
			return Reply.Json(new JObject { ["success"] = true });
		}

		/// <summary>
		/// Signs the device's user in as the player and sends the whole state, with the player's
		/// guild and its store when in a guild. A claimed goal that recurs (daily rewards and
		/// quests) starts over once its interval has turned since the claim.
		/// </summary>
		private static Reply Login(PlayerState state, StaticData staticData)
		{
			long now = (long)PlayerState.Now;
			foreach (JObject goal in state.List("player_goal_list", "goals").OfType<JObject>())
			{
				var staticGoal = staticData.Row("goal", "id", goal.Value<int>("static_goal_id"));
				long recurrence = StaticData.Number(staticGoal, "recurrence_seconds");
				if (recurrence > 0 && goal.Value<bool>("reward_claimed"))
				{
					long start = StaticData.Number(staticGoal, "recurrence_start_time");
					long intervalStart = now - (((now - start) % recurrence) + recurrence) % recurrence;
					if (goal.Value<long>("time_claimed") < intervalStart)
					{
						goal["reward_claimed"] = false;
						goal["target_quantity"] = 0;
					}
				}
			}

			state.User["player_id"] = state.Player["id"];
			state.Player["last_login_time"] = DateTime.UtcNow;
			Reply reply = Reply.Results(
				state.Model("user"),
				state.Model("player"),
				state.Model("player_hero_list"),
				state.Model("player_equipment_list"),
				state.Model("player_item_list"),
				state.Model("player_goal_list"),
				state.Model("player_dungeon_list"),
				state.Model("player_chat_block_list"));
			JObject guild = GuildEndpoints.Model(state, staticData);
			if (guild != null)
			{
				reply.ResultObjects.Add(guild);
				reply.ResultObjects.Add(StoreEndpoints.GuildStoreModel(state));
			}

			return reply;
		}

		/// <summary>
		/// The public profile of a player by id: this server's player, or another, seeded one.
		/// </summary>
		private static Reply GetPlayerInfo(PlayerState state, Request request)
		{
			JObject player = state.Player;
			if (request.StringParam(0) != (string)player["id"])
			{
				return NavigationEndpoints.PlayerInfo(state, request.StringParam(0));
			}

			return Reply.Results(new JObject
			{
				["client_type"] = "player_info",
				["id"] = player["id"],
				["player_name"] = player["player_name"],
				["guild_id"] = player["guild_id"],
				["guild_name"] = GuildEndpoints.Mine(state)?["guild_name"],
				["guild_tag"] = player["guild_tag"],
				["level"] = player["level"],
				["trophies"] = player["trophies"],
				["static_league_id"] = player["static_league_id"],
				["last_login_time"] = player["last_login_time"] ?? DateTime.UtcNow,
				["heroes"] = state.List("player_hero_list", "heroes").DeepClone(),
				["equipment"] = state.List("player_equipment_list", "equipment").DeepClone(),
				["enchants"] = new JArray(),
				["guild_item_ranks"] = new JArray(),
			});
		}

		/// <summary>
		/// Claims a completed, unclaimed goal: grants its currency and resource rewards, its loot
		/// category group and its VIP experience from the static goal row, marks it claimed, and
		/// reports the rewards in the flash info.
		/// </summary>
		private static Reply ClaimGoalReward(PlayerState state, StaticData staticData, Request request)
		{
			int goalId = request.IntParam(0);
			JObject goal = state.List("player_goal_list", "goals").OfType<JObject>().FirstOrDefault(x => x.Value<int>("static_goal_id") == goalId);
			var staticGoal = staticData.Row("goal", "id", goalId);
			if (goal == null || staticGoal == null || goal.Value<bool>("reward_claimed")
				|| goal.Value<int>("target_quantity") < StaticData.Number(staticGoal, "requirement_quantity"))
			{
				return Reply.Failed("GOAL_NOT_CLAIMABLE");
			}

			var flashInfo = new FlashInfo();
			JObject source = FlashInfo.Source("goal", goalId);
			foreach (JObject reward in Rewards.List(StaticData.Value(staticGoal, "currency_rewards")))
			{
				Rewards.Currency(state, Rewards.CurrencyName(reward["type"]), reward.Value<int>("amount"), source, flashInfo);
			}

			foreach (JObject reward in Rewards.List(StaticData.Value(staticGoal, "resource_rewards")))
			{
				Rewards.Resource(state, reward["type"], reward.Value<int>("amount"), source, flashInfo);
			}

			long lootGroup = StaticData.Number(staticGoal, "loot_category_group_id");
			if (lootGroup > 0)
			{
				Rewards.LootGroup(state, staticData, lootGroup, source, flashInfo);
			}

			long vipXp = StaticData.Number(staticGoal, "vip_xp_reward");
			if (vipXp > 0)
			{
				state.AddVipXp((int)vipXp, flashInfo);
			}

			goal["reward_claimed"] = true;
			goal["time_claimed"] = (long)PlayerState.Now;
			var changed = new List<JObject> { state.Model("player"), state.Model("player_goal_list") };
			if (flashInfo.HasItems)
			{
				changed.Add(state.Model("player_item_list"));
			}

			if (flashInfo.HasEquipment)
			{
				changed.Add(state.Model("player_equipment_list"));
			}

			changed.Add(flashInfo.ToModel());
			return Reply.Results(changed.ToArray());
		}

		/// <summary>
		/// Buys a refill of a regenerating resource with hard currency, at the game prop's refill
		/// cost: the resource is filled to its total (the amount the client sends).
		/// </summary>
		private static Reply RefillResource(PlayerState state, StaticData staticData, Request request)
		{
			string resource = PlayerState.ResourceName(request.StringParam(0));
			int amount = request.IntParam(1);
			if (resource == null || amount <= 0)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			if (state.ResourceNow(resource) >= state.ResourceTotal(resource))
			{
				return Reply.Failed("RESOURCE_ALREADY_FULL");
			}

			long cost = (long)staticData.GamePropNumber(resource + "_refill_cost");
			if (state.Currency("hard_currency") < cost)
			{
				return Reply.Failed("NOT_ENOUGH_HARD_CURRENCY");
			}

			state.AddCurrency("hard_currency", -cost);
			state.AddResource(resource, state.ResourceTotal(resource) - state.ResourceNow(resource));
			return Reply.Results(state.Model("player"));
		}

		/// <summary>
		/// Links (or, with a null id, unlinks) the device's user to a third-party account;
		/// useDefaultDevice makes this device the account's default.
		/// </summary>
		private static Reply UpdateThirdPartyPlayerId(PlayerState state, Request request)
		{
			string field = ThirdPartyField(request.StringParam(0));
			if (field != null)
			{
				state.User[field] = request.StringParam(1);
			}

			state.User["use_default_device"] = request.BoolParam(2);
			state.User["is_default_device"] = request.BoolParam(2);
			return Reply.Results(state.Model("user"));
		}

		internal static string ThirdPartyField(string loginType)
		{
			switch (loginType)
			{
				case "gamecenter":
					return "game_center_id";
				case "googleplay":
					return "google_play_id";
				default:
					return null;
			}
		}
	}
}
