// Stand-in for the game's server: the story-dungeon endpoints the normal game mode calls
// (dungeon/enter, dungeon/finish, dungeon/quit, dungeon/continue) and the dungeon panel's
// dungeon/finish-cooldown and dungeon/reset-attempts. The player keeps one run per dungeon. Entering spends the dungeon's energy and the loot
// multiplier's price and lays out the run from the static rows: one battle per battle category of
// the dungeon (battle_num order), each battle's monsters from its monster category group, and each
// monster's drop picked from its loot category group. Finishing a won run grants the dungeon's,
// the battles' and the monsters' rewards (scaled by the loot multiplier) with the dungeon as their
// source in the flash info, and records the dungeon as completed; quitting closes the run. A sweep
// (enter with true after the multiplier) is a VIP's finished, won run of a dungeon already cleared.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class DungeonEndpoints
	{
		// The client's LootType numbers of the drops this server places on monsters.
		private const int LootTypeSoftCurrency = 3;
		private const int LootTypeChest = 4;

		public static void Register(GameServer server)
		{
			PlayerState state = server.State;
			StaticData staticData = server.StaticData;
			server.Route("dungeon/continue", request => Continue(state, staticData, request));
			server.Route("dungeon/finish-cooldown", request => FinishCooldown(state, staticData, request));
			server.Route("dungeon/reset-attempts", request => ResetAttempts(state, staticData, request));
		}

		/// <summary>
		/// params: dungeon static id, loot multiplier (and, for a sweep, true).
		/// </summary>
		public static Reply Enter(PlayerState state, StaticData staticData, Request request)
		{
			int staticId = request.IntParam(0);
			int multiplier = Math.Max(1, request.IntParam(1));
			var dungeon = staticData.Row("dungeon", "id", staticId);
			if (dungeon == null)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			var completed = state.List("player_dungeon_list", "completed_dungeons").Select(x => (int)x).ToList();
			foreach (JToken required in ParseList(StaticData.Value(dungeon, "requirement_list")))
			{
				if (required.Type == JTokenType.Integer && !completed.Contains((int)required))
				{
					return Reply.Failed("INVALID_REQUEST");
				}
			}

			JObject info = CooldownInfo(state, StaticData.Number(dungeon, "group_id"));
			long maxAttempts = StaticData.Number(dungeon, "max_num_attempts_per_recurrence");
			bool sweep = request.BoolParam(2);
			if ((maxAttempts > 0 && info.Value<int>("num_attempted") >= maxAttempts) || info.Value<long>("cooldown_end_time") > PlayerState.Now
				|| !Purchased(state, staticData, dungeon) || (sweep && (!completed.Contains(staticId) || !IsVip(state, StaticData.Number(dungeon, "auto_complete_min_vip_level")))))
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			int energyCost = (int)EventValue(StaticData.Value(dungeon, "energy_cost"));
			if (state.ResourceNow("energy") < energyCost)
			{
				return Reply.Failed("NOT_ENOUGH_ENERGY");
			}

			JObject price = ParseList(StaticData.Value(dungeon, "loot_multiplier_cost")).OfType<JObject>()
				.FirstOrDefault(x => x.Value<int>("multiplier") == multiplier);
			if (price == null && multiplier != 1)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			string priceCurrency = price != null ? Rewards.CurrencyName(price["type"]) : null;
			long priceAmount = price != null ? price.Value<long>("amount") : 0;
			if (priceAmount > 0 && state.Currency(priceCurrency) < priceAmount)
			{
				return Reply.Failed(priceCurrency == "soft_currency" ? "NOT_ENOUGH_SOFT_CURRENCY" : "NOT_ENOUGH_HARD_CURRENCY");
			}

			state.AddResource("energy", -energyCost);
			if (priceAmount > 0)
			{
				state.AddCurrency(priceCurrency, -priceAmount);
			}

			// A new run replaces any run still open, and the dungeon's last run.
			JArray dungeons = state.List("player_dungeon_list", "dungeons");
			foreach (JObject open in dungeons.OfType<JObject>().ToList())
			{
				if (!open.Value<bool>("finished"))
				{
					open["finished"] = true;
				}

				if (open.Value<int>("static_id") == staticId)
				{
					open.Remove();
				}
			}

			int uniqueId = NextId(dungeons.OfType<JObject>().Select(x => x.Value<int>("unique_id")));
			int nextBattleId = uniqueId * 100;
			int nextMonsterId = uniqueId * 1000;
			var battles = new JArray();
			foreach (var category in staticData.Rows("battle_category", "dungeon_id", staticId).OrderBy(x => StaticData.Number(x, "battle_num")))
			{
				var battle = staticData.Row("battle", "group_id", StaticData.Number(category, "battle_group_id"));
				var monsters = new JArray();
				if (battle != null)
				{
					foreach (var monsterCategory in staticData.Rows("monster_category", "group_id", StaticData.Number(battle, "monster_category_group_id")))
					{
						var monster = staticData.Row("monster", "id", StaticData.Number(monsterCategory, "monster_id"));
						if (monster == null)
						{
							continue;
						}

						int monsterId = ++nextMonsterId;
						monsters.Add(new JObject
						{
							["unique_id"] = monsterId,
							["static_id"] = StaticData.Number(monster, "id"),
							["static_battle_id"] = StaticData.Number(battle, "id"),
							["level"] = StaticData.Number(monster, "display_level"),
							["loot"] = Drop(staticData, monster, monsterId),
						});
					}
				}

				battles.Add(new JObject { ["unique_id"] = ++nextBattleId, ["monsters"] = monsters });
			}

			var run = new JObject
			{
				["unique_id"] = uniqueId,
				["static_id"] = staticId,
				["time_entered"] = (long)PlayerState.Now,
				["loot_multiplier"] = multiplier,
				["finished"] = sweep,
				["battles"] = battles,
			};
			dungeons.Add(run);
			CountAttempt(state, dungeon);
			return sweep ? Grant(state, staticData, run) : Reply.Results(state.Model("player"), state.Model("player_dungeon_list"));
		}

		/// <summary>
		/// params: dungeon unique id, heroes controlled, client version, the run's result (JSON
		/// text with "victory"), time entered.
		/// </summary>
		public static Reply Finish(PlayerState state, StaticData staticData, Request request)
		{
			int uniqueId = request.IntParam(0);
			JObject run = state.List("player_dungeon_list", "dungeons").OfType<JObject>()
				.FirstOrDefault(x => x.Value<int>("unique_id") == uniqueId);
			if (run == null || run.Value<bool>("finished") || request.IntParam(4) != run.Value<int>("time_entered"))
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			JObject result;
			try
			{
				result = JObject.Parse(request.StringParam(3) ?? "{}");
			}
			catch (Newtonsoft.Json.JsonReaderException)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			run["finished"] = true;
			if (!result.Value<bool>("victory"))
			{
				return Reply.Results(state.Model("player_dungeon_list"));
			}

			return Grant(state, staticData, run);
		}

		/// <summary>
		/// Grants a won run's rewards and records its dungeon as completed.
		/// </summary>
		private static Reply Grant(PlayerState state, StaticData staticData, JObject run)
		{
			int staticId = run.Value<int>("static_id");
			int multiplier = Math.Max(1, run.Value<int>("loot_multiplier"));
			var dungeon = staticData.Row("dungeon", "id", staticId);
			var flashInfo = new FlashInfo();
			JObject source = FlashInfo.Source("dungeon", dungeonId: staticId);

			long gold = Rewards.List(StaticData.Value(dungeon, "currency_rewards")).Where(x => Rewards.CurrencyName(x["type"]) == "soft_currency").Sum(x => x.Value<long>("amount"));
			foreach (var category in staticData.Rows("battle_category", "dungeon_id", staticId))
			{
				gold += Rewards.List(StaticData.Value(category, "currency_rewards")).Where(x => Rewards.CurrencyName(x["type"]) == "soft_currency").Sum(x => x.Value<long>("amount"));
			}

			var chests = new List<long>();
			foreach (JObject monster in run["battles"].SelectMany(x => x["monsters"]).OfType<JObject>())
			{
				gold += (long)EventValue(StaticData.Value(staticData.Row("monster", "id", monster.Value<int>("static_id")), "soft_currency_reward"));
				foreach (JObject loot in monster["loot"].OfType<JObject>())
				{
					if (loot.Value<int>("loot_type") == LootTypeSoftCurrency)
					{
						gold += loot.Value<long>("quantity");
					}
					else
					{
						chests.Add(loot.Value<long>("static_loot_id"));
					}
				}
			}

			if (gold > 0)
			{
				Rewards.Currency(state, "soft_currency", (int)(gold * multiplier), source, flashInfo);
			}

			int xp = (int)EventValue(StaticData.Value(dungeon, "player_xp_reward"));
			if (xp > 0)
			{
				Rewards.Currency(state, "xp", xp, source, flashInfo);
			}

			foreach (long lootId in chests)
			{
				for (int i = 0; i < multiplier; i++)
				{
					Rewards.Loot(state, staticData, staticData.Row("loot", "id", lootId), source, flashInfo);
				}
			}

			JArray completed = state.List("player_dungeon_list", "completed_dungeons");
			if (!completed.Any(x => (int)x == staticId))
			{
				completed.Add(staticId);
			}

			EventEndpoints.DungeonWon(state, staticData, staticId);
			var changed = new List<JObject> { state.Model("player"), state.Model("player_dungeon_list"), state.Model("player_goal_list") };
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
		/// params: dungeon static id, heroes controlled, player lost, battle number, client
		/// version, battle result. Closes the player's open run of that dungeon; nothing is granted.
		/// </summary>
		public static Reply Quit(PlayerState state, Request request)
		{
			int staticId = request.IntParam(0);
			JObject run = state.List("player_dungeon_list", "dungeons").OfType<JObject>()
				.LastOrDefault(x => x.Value<int>("static_id") == staticId && !x.Value<bool>("finished"));
			if (run == null)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			run["finished"] = true;
			return Reply.Results(state.Model("player_dungeon_list"));
		}

		/// <summary>
		/// params: dungeon unique id, heroes controlled, battle number. Takes the continue price
		/// (game prop dungeon_continue_cost, in gems) and keeps the open run going.
		/// </summary>
		public static Reply Continue(PlayerState state, StaticData staticData, Request request)
		{
			JObject run = state.List("player_dungeon_list", "dungeons").OfType<JObject>()
				.FirstOrDefault(x => x.Value<int>("unique_id") == request.IntParam(0) && !x.Value<bool>("finished"));
			long cost = (long)staticData.GamePropNumber("dungeon_continue_cost");
			if (run == null)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			if (state.Currency("hard_currency") < cost)
			{
				return Reply.Failed("NOT_ENOUGH_HARD_CURRENCY");
			}

			state.AddCurrency("hard_currency", -cost);
			return Reply.Results(state.Model("player"), state.Model("player_dungeon_list"));
		}

		/// <summary>
		/// params: dungeon group id. Ends the group's running cooldown for the dungeon's
		/// finish_cooldown_cost.
		/// </summary>
		public static Reply FinishCooldown(PlayerState state, StaticData staticData, Request request)
		{
			JObject info = CooldownInfo(state, request.IntParam(0));
			var dungeon = staticData.Row("dungeon", "group_id", request.IntParam(0));
			if (dungeon == null || info.Value<long>("cooldown_end_time") <= PlayerState.Now)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			return Pay(state, StaticData.Value(dungeon, "finish_cooldown_cost"), () => info["cooldown_end_time"] = 0);
		}

		/// <summary>
		/// params: dungeon group id. Gives the group's attempts of this recurrence back for the
		/// dungeon's reset_attempts_cost, as often as max_resets_per_recurrence allows the player.
		/// </summary>
		public static Reply ResetAttempts(PlayerState state, StaticData staticData, Request request)
		{
			JObject info = CooldownInfo(state, request.IntParam(0));
			var dungeon = staticData.Row("dungeon", "group_id", request.IntParam(0));
			long maxAttempts = StaticData.Number(dungeon, "max_num_attempts_per_recurrence");
			if (dungeon == null || maxAttempts <= 0 || info.Value<int>("num_attempted") < maxAttempts)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			long maxResets = ParseList(StaticData.Value(dungeon, "max_resets_per_recurrence")).OfType<JObject>()
				.Where(x => IsVip(state, x.Value<int>("min_vip_level"))).Select(x => x.Value<long>("amount")).DefaultIfEmpty(0).Max();
			if (info.Value<int>("num_resets") >= maxResets)
			{
				return Reply.Failed("OUT_OF_ATTEMPT_RESETS");
			}

			return Pay(state, StaticData.Value(dungeon, "reset_attempts_cost"), () =>
			{
				info["num_attempted"] = 0;
				info["num_resets"] = info.Value<int>("num_resets") + 1;
			});
		}

		/// <summary>
		/// Takes a price ({"type": …, "amount": …}) from the player, then applies the change.
		/// </summary>
		private static Reply Pay(PlayerState state, object price, Action change)
		{
			JObject cost = ParseList(price).OfType<JObject>().FirstOrDefault();
			string currency = cost == null ? "hard_currency" : Rewards.CurrencyName(cost["type"]);
			long amount = cost == null ? 0 : cost.Value<long>("amount");
			if (state.Currency(currency) < amount)
			{
				return Reply.Failed(currency == "soft_currency" ? "NOT_ENOUGH_SOFT_CURRENCY" : "NOT_ENOUGH_HARD_CURRENCY");
			}

			state.AddCurrency(currency, -amount);
			change();
			return Reply.Results(state.Model("player"), state.Model("player_dungeon_list"));
		}

		/// <summary>
		/// Whether the player may enter a dungeon bought in the store: its group bought (by the
		/// player, or by the player's guild for a guild restock price) and still open.
		/// </summary>
		private static bool Purchased(PlayerState state, StaticData staticData, Dictionary<string, object> dungeon)
		{
			JObject cost = ParseList(StaticData.Value(dungeon, "purchase_cost")).OfType<JObject>().FirstOrDefault();
			if (cost == null)
			{
				return true;
			}

			if (GuildRestock(cost))
			{
				return StoreEndpoints.GuildBoughtDungeon(state, (string)state.Player["guild_id"], StaticData.Number(dungeon, "group_id"));
			}

			JToken bought = state.List("player_dungeon_list", "dungeons").Parent.Parent["purchase_dungeon_info"];
			return bought is JObject info && info.Value<long>("group_id") == StaticData.Number(dungeon, "group_id") && info.Value<long>("end_time") > PlayerState.Now;
		}

		private static bool GuildRestock(JObject cost)
		{
			return Rewards.CurrencyName(cost["type"]).Replace("_", string.Empty).ToLowerInvariant() == "guildrestock";
		}

		private static bool IsVip(PlayerState state, long minVipLevel)
		{
			return minVipLevel == 0 || (state.Player.Value<long>("vip_level") >= minVipLevel && state.Player.Value<double>("vip_mode_end_time") > PlayerState.Now);
		}

		/// <summary>
		/// A monster's drop: one loot of its loot category group, taken in turn by the monster's
		/// unique id. Gold is dropped as gold; anything else as a chest holding the loot row.
		/// </summary>
		private static JArray Drop(StaticData staticData, Dictionary<string, object> monster, int monsterId)
		{
			var drops = new JArray();
			long group = (long)EventValue(StaticData.Value(monster, "loot_category_group_id"));
			var categories = staticData.Rows("loot_category", "group_id", group).OrderBy(x => StaticData.Number(x, "id")).ToList();
			if (categories.Count == 0)
			{
				return drops;
			}

			var loot = staticData.Row("loot", "id", StaticData.Number(categories[monsterId % categories.Count], "loot_id"));
			if (loot == null)
			{
				return drops;
			}

			bool gold = string.Equals((string)StaticData.Value(loot, "type"), "SoftCurrency", StringComparison.OrdinalIgnoreCase);
			drops.Add(new JObject
			{
				["unique_id"] = monsterId,
				["static_loot_id"] = StaticData.Number(loot, "id"),
				["loot_type"] = gold ? LootTypeSoftCurrency : LootTypeChest,
				["quantity"] = gold ? StaticData.Number(loot, "quantity") : 1,
			});
			return drops;
		}

		/// <summary>
		/// Counts the attempt against the dungeon's group and starts the group's cooldown, if the
		/// dungeon has one.
		/// </summary>
		private static void CountAttempt(PlayerState state, Dictionary<string, object> dungeon)
		{
			JObject info = CooldownInfo(state, StaticData.Number(dungeon, "group_id"));
			info["num_attempted"] = info.Value<int>("num_attempted") + 1;
			long minutes = StaticData.Number(dungeon, "cooldown_minutes");
			if (minutes > 0)
			{
				info["cooldown_end_time"] = (long)PlayerState.Now + minutes * 60;
			}
		}

		/// <summary>
		/// The group's cooldown and attempt counts; the counts start over each UTC day.
		/// </summary>
		internal static JObject CooldownInfo(PlayerState state, long groupId)
		{
			JArray infos = state.List("player_dungeon_list", "cooldown_info");
			JObject info = infos.OfType<JObject>().FirstOrDefault(x => x.Value<long>("group_id") == groupId);
			if (info == null)
			{
				info = new JObject { ["group_id"] = groupId, ["cooldown_end_time"] = 0, ["recurrence_end_time"] = 0, ["num_attempted"] = 0, ["num_resets"] = 0 };
				infos.Add(info);
			}

			if (info.Value<long>("recurrence_end_time") <= PlayerState.Now)
			{
				info["recurrence_end_time"] = ((long)PlayerState.Now / 86400 + 1) * 86400;
				info["num_attempted"] = 0;
				info["num_resets"] = 0;
			}

			return info;
		}

		/// <summary>
		/// The value of an event field column ([{"value": v}] or [{"tag": t, "value": v}]): the
		/// value without an event tag, else the first.
		/// </summary>
		private static double EventValue(object column)
		{
			var pairs = ParseList(column).OfType<JObject>().ToList();
			JObject pair = pairs.FirstOrDefault(x => string.IsNullOrEmpty((string)x["tag"])) ?? pairs.FirstOrDefault();
			return pair != null ? pair.Value<double>("value") : 0;
		}

		private static IEnumerable<JToken> ParseList(object column)
		{
			if (!(column is string text) || text.Trim().Length == 0)
			{
				return Enumerable.Empty<JToken>();
			}

			JToken json = JToken.Parse(text);
			return json is JArray list ? (IEnumerable<JToken>)list : new[] { json };
		}

		private static int NextId(IEnumerable<int> ids)
		{
			return ids.DefaultIfEmpty(0).Max() + 1;
		}
	}
}
