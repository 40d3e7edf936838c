// Stand-in for the game's server: the boss endpoints. The personal boss (dungeon/personal-raid-info,
// start-personal-raid, finish-personal-raid, personal-raid-reset-attempts) is the player's own run
// of the active personal boss dungeon (static type 5), kept in the player's state as
// "player_raid_boss_dungeon": one battle per battle category, each monster with the damage dealt to
// it so far, and the dungeon group's attempts of the day. A finish adds the damage the client
// reports (at most the difficulty's damage cap and the health left) and pays the battle's gold in
// proportion to the damage; a boss brought down also grants the battle's loot.
// The guild raid (guild/dungeon-raid-info, start-dungeon-raid, finish-dungeon-raid,
// claim-battle-reward) is the raid of the player's guild on the active raid boss dungeon (static
// type 2) for the week of its event, with what the guild's other members dealt seeded from
// stubs/GameServer/boss.json. One member fights it at a time, for the dungeon's raid boss energy;
// the damage counts against the boss and as the player's contribution, and earns the player a guild
// point a hundred damage. When the boss falls, each
// member may claim the battle's rewards in proportion to the damage they dealt.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class BossEndpoints
	{
		private const string Personal = "player_raid_boss_dungeon";

		public static void Register(GameServer server)
		{
			PlayerState state = server.State;
			StaticData staticData = server.StaticData;
			server.Route("dungeon/personal-raid-info", request => PersonalInfo(state, staticData));
			server.Route("dungeon/start-personal-raid", request => StartPersonal(state, staticData, request));
			server.Route("dungeon/finish-personal-raid", request => FinishPersonal(state, staticData, request));
			server.Route("dungeon/personal-raid-reset-attempts", request => ResetPersonalAttempts(state, staticData, request));

			JObject seed = GameServer.Seed("boss.json");
			server.Route("guild/dungeon-raid-info", request => Raid(state, staticData, seed, raid => Reply.Results(RaidList(state, raid), GuildEndpoints.Model(state, staticData))));
			server.Route("guild/start-dungeon-raid", request => Raid(state, staticData, seed, raid => StartRaid(state, staticData, raid, request)));
			server.Route("guild/finish-dungeon-raid", request => Raid(state, staticData, seed, raid => FinishRaid(state, staticData, raid, request)));
			server.Route("guild/claim-battle-reward", request => Raid(state, staticData, seed, raid => ClaimRaidReward(state, staticData, raid, request)));
		}

		/// <summary>
		/// Runs a raid request on the raid of the player's guild for this week, laid out anew
		/// (with the seeded contributions of the other members) when the week has turned. Outside
		/// a guild it is refused.
		/// </summary>
		private static Reply Raid(PlayerState state, StaticData staticData, JObject seed, Func<JObject, Reply> action)
		{
			string guildId = (string)state.Player["guild_id"];
			var dungeon = staticData.Rows("dungeon", "type", "2").FirstOrDefault(x => staticData.TagRuns((string)StaticData.Value(x, "limited_tag")));
			if (string.IsNullOrEmpty(guildId))
			{
				return Reply.Failed("CANNOT_PERFORM_ACTION_OUTSIDE_OF_GUILD");
			}

			if (dungeon == null)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			long week = staticData.Rows("event", "tag", (string)StaticData.Value(dungeon, "limited_tag")).Select(x => StaticData.EventRuns(x, (long)PlayerState.Now, out long start) ? start : -1).DefaultIfEmpty(0).Max();
			JArray raids = state.List("guild_raids", guildId);
			var raid = raids.OfType<JObject>().FirstOrDefault(x => x.Value<long>("static_id") == StaticData.Number(dungeon, "id") && x.Value<long>("time_activated") == week);
			if (raid == null)
			{
				JToken seeded = raids.Count == 0 ? seed[guildId]?.FirstOrDefault(x => x.Value<long>("static_id") == StaticData.Number(dungeon, "id")) : null;
				int uniqueId = raids.Select(x => x.Value<int>("unique_id")).DefaultIfEmpty(0).Max() + 1;
				raid = new JObject
				{
					["unique_id"] = uniqueId,
					["static_id"] = StaticData.Number(dungeon, "id"),
					["raid_boss_difficulty_id"] = 0,
					["raider_player_id"] = null,
					["time_activated"] = week,
					["time_raid_started"] = 0,
					["battles"] = Battles(staticData, dungeon, uniqueId),
					["damage_contributions"] = seeded?["damage_contributions"]?.DeepClone() ?? new JArray(),
					["battle_rewards"] = new JArray(),
				};
				var boss = raid["battles"].SelectMany(x => x["monsters"]).First(x => StaticData.Number(staticData.Row("monster", "id", x.Value<int>("static_id")), "track_health") != 0);
				boss["damage"] = raid["damage_contributions"].Sum(x => x.Value<long>("damage"));
				raids.AddFirst(raid);
			}

			return action(raid);
		}

		/// <summary>
		/// params: dungeon static id, raid boss difficulty id. The player becomes the raider, for
		/// the dungeon's raid boss energy, while no other member fights and the boss stands.
		/// </summary>
		private static Reply StartRaid(PlayerState state, StaticData staticData, JObject raid, Request request)
		{
			var dungeon = staticData.Row("dungeon", "id", raid.Value<int>("static_id"));
			var difficulty = Difficulty(staticData, raid, request.IntParam(1));
			bool fought = raid.Value<long>("time_raid_started") + StaticData.Number(difficulty, "duration_seconds") + 60 > (long)PlayerState.Now
				&& !string.IsNullOrEmpty((string)raid["raider_player_id"]) && (string)raid["raider_player_id"] != (string)state.Player["id"];
			if (request.IntParam(0) != raid.Value<int>("static_id") || difficulty == null || fought || raid["battles"].All(x => Damage((JObject)x) >= Health(staticData, (JObject)x)))
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			int energy = (int)Rewards.List(StaticData.Value(dungeon, "raid_boss_energy_cost")).Sum(x => x.Value<long>("value"));
			if (state.ResourceNow("raid_boss_energy") < energy)
			{
				return Reply.Failed("not enough raid boss energy");
			}

			state.AddResource("raid_boss_energy", -energy);
			raid["raider_player_id"] = state.Player["id"];
			raid["time_raid_started"] = (long)PlayerState.Now;
			raid["raid_boss_difficulty_id"] = request.IntParam(1);
			return Reply.Results(state.Model("player"), RaidList(state, raid));
		}

		/// <summary>
		/// params: dungeon static id, time the raid started, battle damages (as for the personal
		/// boss), heroes controlled. The damage counts as the player's contribution and in guild
		/// points; a boss that
		/// falls gives the player a claimable share of its battle's rewards.
		/// </summary>
		private static Reply FinishRaid(PlayerState state, StaticData staticData, JObject raid, Request request)
		{
			if (request.IntParam(0) != raid.Value<int>("static_id") || (string)raid["raider_player_id"] != (string)state.Player["id"] || request.IntParam(1) != raid.Value<int>("time_raid_started"))
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			raid["raider_player_id"] = null;
			long cap = StaticData.Number(Difficulty(staticData, raid, raid.Value<int>("raid_boss_difficulty_id")), "damage_cap");
			var contributions = (JArray)raid["damage_contributions"];
			var flashInfo = new FlashInfo();
			foreach (JObject battle in AddDamage(staticData, raid, request.Params.Count > 2 ? request.Params[2] : null, cap))
			{
				long dealt = battle.Value<long>("dealt");
				battle.Remove("dealt");
				var mine = contributions.FirstOrDefault(x => (string)x["player_id"] == (string)state.Player["id"]);
				if (mine == null)
				{
					contributions.Add(mine = new JObject { ["player_id"] = state.Player["id"], ["damage"] = 0 });
				}

				mine["damage"] = mine.Value<long>("damage") + dealt;
				if (dealt >= 100)
				{
					Rewards.Currency(state, "guild_currency", (int)(dealt / 100), FlashInfo.Source("raid", dungeonId: raid.Value<int>("static_id")), flashInfo);
				}

				if (dealt > 0 && Damage(battle) >= Health(staticData, battle))
				{
					raid["battle_rewards"].Value<JArray>().Add(new JObject
					{
						["unique_id"] = raid.Value<int>("unique_id") * 100 + battle.Value<int>("battle_num"),
						["static_battle_category_id"] = battle["static_battle_category_id"],
						["reward_percentage"] = (double)mine.Value<long>("damage") / Health(staticData, battle),
						["claimed"] = false,
					});
				}
			}

			return Reply.Results(state.Model("player"), RaidList(state, raid), flashInfo.ToModel());
		}

		/// <summary>
		/// params: dungeon static id, battle reward unique id. Grants the player's share of the
		/// battle's currency rewards and loot once, as the rewards list shows them.
		/// </summary>
		private static Reply ClaimRaidReward(PlayerState state, StaticData staticData, JObject raid, Request request)
		{
			var reward = state.List("guild_raids", (string)state.Player["guild_id"]).Where(x => x.Value<int>("static_id") == request.IntParam(0))
				.SelectMany(x => x["battle_rewards"]).OfType<JObject>().FirstOrDefault(x => x.Value<int>("unique_id") == request.IntParam(1) && !x.Value<bool>("claimed"));
			if (reward == null)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			reward["claimed"] = true;
			var category = staticData.Row("battle_category", "id", reward.Value<long>("static_battle_category_id"));
			var flashInfo = new FlashInfo();
			JObject source = FlashInfo.Source("raid", dungeonId: request.IntParam(0));
			float share = reward.Value<float>("reward_percentage");
			foreach (JObject currency in Rewards.List(StaticData.Value(category, "currency_rewards")))
			{
				int amount = Rewards.Share(currency.Value<long>("amount"), share);
				if (amount > 0)
				{
					Rewards.Currency(state, Rewards.CurrencyName(currency["type"]), amount, source, flashInfo);
				}
			}

			Rewards.LootGroup(state, staticData, StaticData.Number(category, "loot_category_group_id"), source, flashInfo, share);
			return Reply.Results(state.Model("player"), state.Model("player_item_list"), state.Model("player_equipment_list"), RaidList(state, raid), flashInfo.ToModel());
		}

		/// <summary>
		/// The guild's raids as the client's raid boss dungeon list, this week's first.
		/// </summary>
		private static JObject RaidList(PlayerState state, JObject raid)
		{
			var raids = state.List("guild_raids", (string)state.Player["guild_id"]);
			return new JObject { ["client_type"] = "raid_boss_dungeon_list", ["raid_boss_dungeons"] = new JArray(new[] { raid }.Concat(raids.Where(x => x != raid)).Select(x => x.DeepClone())) };
		}

		private static Reply PersonalInfo(PlayerState state, StaticData staticData)
		{
			return PersonalRun(state, staticData) == null ? Reply.Failed("INVALID_REQUEST") : Reply.Results(state.Model(Personal));
		}

		/// <summary>
		/// params: dungeon static id, raid boss difficulty id. Counts an attempt of the day.
		/// </summary>
		private static Reply StartPersonal(PlayerState state, StaticData staticData, Request request)
		{
			JObject run = PersonalRun(state, staticData);
			var dungeon = staticData.Row("dungeon", "id", request.IntParam(0));
			if (run == null || run.Value<int>("static_id") != request.IntParam(0) || Difficulty(staticData, run, request.IntParam(1)) == null)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			JObject info = (JObject)run["cooldown_info"][0];
			if (info.Value<int>("num_attempted") >= StaticData.Number(dungeon, "max_num_attempts_per_recurrence"))
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			info["num_attempted"] = info.Value<int>("num_attempted") + 1;
			run["time_entered"] = (long)PlayerState.Now;
			run["raid_boss_difficulty_id"] = request.IntParam(1);
			return Reply.Results(state.Model(Personal));
		}

		/// <summary>
		/// params: dungeon static id, time entered, battle damages ([{"battle_num", "monster_damages":
		/// [{"monster_id" (static id), "damage"}]}]), heroes controlled.
		/// </summary>
		private static Reply FinishPersonal(PlayerState state, StaticData staticData, Request request)
		{
			JObject run = PersonalRun(state, staticData);
			if (run == null || run.Value<int>("static_id") != request.IntParam(0) || run.Value<long>("time_entered") == 0 || request.IntParam(1) != run.Value<int>("time_entered"))
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			run["time_entered"] = 0;
			var flashInfo = new FlashInfo();
			long cap = StaticData.Number(Difficulty(staticData, run, run.Value<int>("raid_boss_difficulty_id")), "damage_cap");
			JObject source = FlashInfo.Source("raid_personal", dungeonId: run.Value<int>("static_id"));
			foreach (JObject battle in AddDamage(staticData, run, request.Params.Count > 2 ? request.Params[2] : null, cap))
			{
				var category = staticData.Row("battle_category", "id", battle.Value<long>("static_battle_category_id"));
				long dealt = battle.Value<long>("dealt");
				battle.Remove("dealt");
				long gold = Rewards.List(StaticData.Value(category, "currency_rewards")).Where(x => Rewards.CurrencyName(x["type"]) == "soft_currency").Sum(x => x.Value<long>("amount"));
				if (gold * dealt / Math.Max(1, Health(staticData, battle)) > 0)
				{
					Rewards.Currency(state, "soft_currency", (int)(gold * dealt / Health(staticData, battle)), source, flashInfo);
				}

				if (dealt > 0 && Damage(battle) >= Health(staticData, battle))
				{
					Rewards.LootGroup(state, staticData, StaticData.Number(category, "loot_category_group_id"), source, flashInfo);
				}
			}

			return Reply.Results(state.Model("player"), state.Model("player_item_list"), state.Model("player_equipment_list"), state.Model(Personal), flashInfo.ToModel());
		}

		/// <summary>
		/// params: dungeon group id. Gives the day's attempts back for the dungeon's
		/// reset_attempts_cost, as often as max_resets_per_recurrence allows.
		/// </summary>
		private static Reply ResetPersonalAttempts(PlayerState state, StaticData staticData, Request request)
		{
			JObject run = PersonalRun(state, staticData);
			var dungeon = run == null ? null : staticData.Row("dungeon", "id", run.Value<int>("static_id"));
			if (dungeon == null || StaticData.Number(dungeon, "group_id") != request.IntParam(0))
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			JObject info = (JObject)run["cooldown_info"][0];
			long maxResets = Rewards.List(StaticData.Value(dungeon, "max_resets_per_recurrence")).Select(x => x.Value<long>("amount")).DefaultIfEmpty(0).Max();
			if (info.Value<int>("num_resets") >= maxResets)
			{
				return Reply.Failed("OUT_OF_ATTEMPT_RESETS");
			}

			JObject cost = Rewards.List(StaticData.Value(dungeon, "reset_attempts_cost")).First();
			if (state.Currency("hard_currency") < cost.Value<long>("amount"))
			{
				return Reply.Failed("NOT_ENOUGH_HARD_CURRENCY");
			}

			state.AddCurrency("hard_currency", -cost.Value<long>("amount"));
			info["num_attempted"] = 0;
			info["num_resets"] = info.Value<int>("num_resets") + 1;
			return Reply.Results(state.Model("player"), state.Model(Personal));
		}

		/// <summary>
		/// The player's run of the active personal boss dungeon, laid out anew when the active
		/// dungeon is another; the day's attempts start over once the day has turned. Null when no
		/// personal boss dungeon is active.
		/// </summary>
		private static JObject PersonalRun(PlayerState state, StaticData staticData)
		{
			var dungeon = staticData.Rows("dungeon", "type", "5").FirstOrDefault(x => staticData.TagRuns((string)StaticData.Value(x, "limited_tag")));
			if (dungeon == null)
			{
				return null;
			}

			JArray battles = state.List(Personal, "battles");
			var run = (JObject)battles.Parent.Parent;
			long now = (long)PlayerState.Now;
			if (run.Value<long>("static_id") != StaticData.Number(dungeon, "id"))
			{
				run["unique_id"] = run.Value<int>("unique_id") + 1;
				run["static_id"] = StaticData.Number(dungeon, "id");
				run["raid_boss_difficulty_id"] = 0;
				run["time_entered"] = 0;
				run["battles"] = Battles(staticData, dungeon, run.Value<int>("unique_id"));
				run["cooldown_info"] = new JArray(new JObject { ["group_id"] = StaticData.Number(dungeon, "group_id"), ["cooldown_end_time"] = 0, ["recurrence_end_time"] = 0, ["num_attempted"] = 0, ["num_resets"] = 0 });
			}

			JObject info = (JObject)run["cooldown_info"][0];
			if (info.Value<long>("recurrence_end_time") <= now)
			{
				info["recurrence_end_time"] = now - now % 86400 + 86400;
				info["num_attempted"] = 0;
				info["num_resets"] = 0;
			}

			return run;
		}

		/// <summary>
		/// A boss dungeon's battles: one per battle category (battle_num order), each with the
		/// monsters of its battle's monster category group and no damage dealt yet.
		/// </summary>
		private static JArray Battles(StaticData staticData, Dictionary<string, object> dungeon, int uniqueId)
		{
			var battles = new JArray();
			int nextMonsterId = uniqueId * 1000;
			foreach (var category in staticData.Rows("battle_category", "dungeon_id", StaticData.Number(dungeon, "id")).OrderBy(x => StaticData.Number(x, "battle_num")))
			{
				var battle = staticData.Row("battle", "group_id", StaticData.Number(category, "battle_group_id"));
				var monsters = new JArray();
				foreach (var monsterCategory in staticData.Rows("monster_category", "group_id", StaticData.Number(battle, "monster_category_group_id")))
				{
					var monster = staticData.Row("monster", "id", StaticData.Number(monsterCategory, "monster_id"));
					monsters.Add(new JObject
					{
						["unique_id"] = ++nextMonsterId,
						["static_id"] = StaticData.Number(monster, "id"),
						["static_battle_id"] = StaticData.Number(battle, "id"),
						["level"] = StaticData.Number(monster, "display_level"),
						["loot"] = new JArray(),
						["damage"] = 0,
					});
				}

				battles.Add(new JObject
				{
					["unique_id"] = uniqueId * 100 + StaticData.Number(category, "battle_num"),
					["battle_num"] = StaticData.Number(category, "battle_num"),
					["static_battle_category_id"] = StaticData.Number(category, "id"),
					["monsters"] = monsters,
				});
			}

			return battles;
		}

		/// <summary>
		/// Adds the reported damages to the tracked monsters of the run's battles, each at most the
		/// cap (if any) and the health it has left. Returns the battles reported on, each with the
		/// damage it took as "dealt".
		/// </summary>
		private static List<JObject> AddDamage(StaticData staticData, JObject run, JToken battleDamages, long cap)
		{
			var reported = new List<JObject>();
			foreach (JObject battleDamage in (battleDamages as JArray ?? new JArray()).OfType<JObject>())
			{
				var battle = run["battles"].OfType<JObject>().FirstOrDefault(x => x.Value<int>("battle_num") == battleDamage.Value<int>("battle_num"));
				if (battle == null || reported.Contains(battle))
				{
					continue;
				}

				long dealt = 0;
				foreach (JObject monsterDamage in (battleDamage["monster_damages"] as JArray ?? new JArray()).OfType<JObject>())
				{
					var monster = battle["monsters"].OfType<JObject>().FirstOrDefault(x => x.Value<int>("static_id") == monsterDamage.Value<int>("monster_id"));
					var staticMonster = monster == null ? null : staticData.Row("monster", "id", monster.Value<int>("static_id"));
					if (StaticData.Number(staticMonster, "track_health") == 0)
					{
						continue;
					}

					long damage = Math.Max(0, monsterDamage.Value<long>("damage"));
					damage = Math.Min(cap > 0 ? Math.Min(cap, damage) : damage, StaticData.Number(staticMonster, "health") - monster.Value<long>("damage"));
					monster["damage"] = monster.Value<long>("damage") + damage;
					dealt += damage;
				}

				battle["dealt"] = dealt;
				reported.Add(battle);
			}

			return reported;
		}

		private static long Damage(JObject battle)
		{
			return battle["monsters"].Sum(x => x.Value<long>("damage"));
		}

		/// <summary>
		/// The health of a battle's tracked monsters.
		/// </summary>
		private static long Health(StaticData staticData, JObject battle)
		{
			return battle["monsters"].Select(x => staticData.Row("monster", "id", x.Value<int>("static_id")))
				.Where(x => StaticData.Number(x, "track_health") != 0).Sum(x => StaticData.Number(x, "health"));
		}

		/// <summary>
		/// The raid boss difficulty of the given id if it belongs to a battle of the run (or raid).
		/// </summary>
		private static Dictionary<string, object> Difficulty(StaticData staticData, JObject run, int difficultyId)
		{
			var difficulty = staticData.Row("raid_boss_difficulty", "id", difficultyId);
			bool ofRun = run["battles"].Any(x => StaticData.Number(staticData.Row("battle_category", "id", x.Value<long>("static_battle_category_id")), "raid_boss_difficulty_group_id") == StaticData.Number(difficulty, "group_id"));
			return ofRun ? difficulty : null;
		}
	}
}
