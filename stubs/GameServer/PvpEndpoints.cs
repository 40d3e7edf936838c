// Stand-in for the game's server: the player-against-player endpoints: the player's mines
// (harvester/*), the other players' mines to raid and the revenge lists, the PvP battles
// (player/enter-pvp-battle/{source}, player/finish-pvp-battle/{source}) of the arena, the mines and
// the castles, the battle-attempt reset, the castles of the running KOH, their rewards and the PvP
// reports. The other players (their battle teams, mines and castles) and the player's own mines
// and reports start from the seed stubs/GameServer/pvp.json; a battle is fought by the client
// against the opponent's heroes and this server applies its result.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class PvpEndpoints
	{
		// Dungeon types of the fights (the client's DungeonType numbers).
		private const int HarvesterDungeon = 3;
		private const int ArenaDungeon = 9;
		private const int RevengeDungeon = 6;
		private const int CastleDungeon = 7;

		public static void Register(GameServer server)
		{
			PlayerState state = server.State;
			StaticData staticData = server.StaticData;
			JObject seed = GameServer.Seed("pvp.json");
			foreach (var section in ((JObject)seed["state"]).Properties())
			{
				state.Section(section.Name).Merge(section.Value.DeepClone());
			}

			var opponents = (JObject)seed["opponents"];
			var pvp = new Pvp { State = state, StaticData = staticData, Opponents = opponents, Leagues = (JObject)seed["league_min_trophies"], KohScores = (JObject)seed["koh_scores"] };
			server.Route("harvester/get-all", request => pvp.GetHarvesters());
			server.Route("harvester/start", request => pvp.StartHarvester(request.IntParam(0)));
			server.Route("harvester/claim-rewards", request => pvp.ClaimHarvester(request.IntParam(0)));
			server.Route("harvester/buy-refresh", request => pvp.BuyRefresh());
			server.Route("player/get-harvester-battle-list", request => pvp.BattleList(request.BoolParam(0)));
			server.Route("player/get-harvester-revenge-battle-list", request => pvp.RevengeList(request.IntParam(0)));
			server.Route("player/reset-battle-attempts", request => DungeonEndpoints.ResetAttempts(state, staticData, request));
			server.Route("player/enter-pvp-battle/*", request => pvp.Enter(request));
			server.Route("player/finish-pvp-battle/*", request => pvp.Finish(request));
			server.Route("player/get-active-koh", request => pvp.ActiveKoh());
			server.Route("player/get-koh-rewards", request => Reply.Results(state.Model("koh_player_reward_list")));
			server.Route("player/claim-koh-reward", request => pvp.ClaimKohReward(request.StringParam(0)));
			server.Route("player/get-pvp-reports", request => Reply.Results(state.Model("player_pvp_report_list")));
		}

		private sealed class Pvp
		{
			public PlayerState State;
			public StaticData StaticData;
			public JObject Opponents;
			public JObject Leagues;
			public JObject KohScores;

			private static long Now
			{
				get { return (long)PlayerState.Now; }
			}

			private JArray Harvesters
			{
				get { return State.List("player_harvester_list", "harvesters"); }
			}

			private JObject Harvester(int uniqueId)
			{
				return Harvesters.OfType<JObject>().FirstOrDefault(x => x.Value<int>("unique_id") == uniqueId);
			}

			/// <summary>
			/// The player's mines; a mine whose harvest time is over is complete.
			/// </summary>
			public Reply GetHarvesters()
			{
				foreach (JObject harvester in Harvesters.OfType<JObject>())
				{
					if ((string)harvester["state"] == "ACTIVE" && harvester.Value<long>("end_time") <= Now)
					{
						harvester["state"] = "COMPLETE";
					}
				}

				JObject list = State.Section("player_harvester_list");
				if (list.Value<long>("next_refresh_time") <= Now)
				{
					list["next_refresh_time"] = Now + 86400;
				}

				return Reply.Results(State.Model("player_harvester_list"), State.Model("player_pvp_report_list"));
			}

			public Reply StartHarvester(int uniqueId)
			{
				JObject harvester = Harvester(uniqueId);
				if (harvester == null || (string)harvester["state"] != "AVAILABLE")
				{
					return Reply.Failed("INVALID_REQUEST");
				}

				var staticHarvester = StaticData.Row("harvester", "id", harvester.Value<int>("static_id"));
				harvester["state"] = "ACTIVE";
				harvester["end_time"] = Now + (long)(Convert.ToDouble(StaticData.Value(staticHarvester, "harvest_duration_hours")) * 3600);
				return Reply.Results(State.Model("player_harvester_list"));
			}

			/// <summary>
			/// Claims a mine whose harvest is over: its rewards less what raiders stole; the mine is
			/// then free to start again.
			/// </summary>
			public Reply ClaimHarvester(int uniqueId)
			{
				JObject harvester = Harvester(uniqueId);
				if (harvester == null || (string)harvester["state"] == "AVAILABLE" || harvester.Value<long>("end_time") > Now)
				{
					return Reply.Failed("INVALID_REQUEST");
				}

				var flashInfo = new FlashInfo();
				int staticId = harvester.Value<int>("static_id");
				Grant(staticId, 1 - harvester.Value<double>("stolen_percentage"), FlashInfo.Source("harvester"), flashInfo);
				harvester["state"] = "AVAILABLE";
				harvester["end_time"] = 0;
				harvester["stolen_percentage"] = 0;
				return Reply.Results(State.Model("player"), State.Model("player_harvester_list"), flashInfo.ToModel());
			}

			/// <summary>
			/// A fraction of a mine's currency rewards.
			/// </summary>
			private void Grant(int staticHarvesterId, double fraction, JObject source, FlashInfo flashInfo)
			{
				var staticHarvester = StaticData.Row("harvester", "id", staticHarvesterId);
				foreach (JObject reward in Rewards.List(StaticData.Value(staticHarvester, "currency_rewards")))
				{
					int amount = (int)Math.Floor(reward.Value<int>("amount") * fraction);
					if (amount > 0)
					{
						Rewards.Currency(State, Rewards.CurrencyName(reward["type"]), amount, source, flashInfo);
					}
				}
			}

			/// <summary>
			/// Pays the level's price for a refresh; each mine not mining becomes a new mine of the
			/// next kind.
			/// </summary>
			public Reply BuyRefresh()
			{
				if (!Pay("harvester_refresh_cost"))
				{
					return Reply.Failed("NOT_ENOUGH_HARD_CURRENCY");
				}

				int nextId = Harvesters.OfType<JObject>().Max(x => x.Value<int>("unique_id"));
				foreach (JObject harvester in Harvesters.OfType<JObject>().Where(x => (string)x["state"] == "AVAILABLE"))
				{
					harvester["unique_id"] = ++nextId;
					harvester["static_id"] = StaticData.Row("harvester", "id", harvester.Value<int>("static_id") + 1) != null ? harvester.Value<int>("static_id") + 1 : 1;
				}

				State.Section("player_harvester_list")["next_refresh_time"] = Now + 86400;
				return Reply.Results(State.Model("player"), State.Model("player_harvester_list"));
			}

			private bool Pay(string levelColumn)
			{
				Dictionary<string, object> level = null;
				for (int i = State.Player.Value<int>("level"); level == null && i > 0; i--)
				{
					level = StaticData.Row("player_level", "level", i);
				}

				JObject cost = JObject.Parse((string)StaticData.Value(level, levelColumn));
				string currency = Rewards.CurrencyName(cost["type"]);
				if (State.Currency(currency) < cost.Value<long>("amount"))
				{
					return false;
				}

				State.AddCurrency(currency, -cost.Value<long>("amount"));
				return true;
			}

			/// <summary>
			/// The other players' mines to raid: three of them, from the offset the paid refreshes
			/// have moved on.
			/// </summary>
			public Reply BattleList(bool buyRefresh)
			{
				JObject list = State.Section("player_harvester_pvp_match_list");
				if (buyRefresh)
				{
					if (!Pay("harvester_battle_list_refresh_cost"))
					{
						return Reply.Failed("NOT_ENOUGH_HARD_CURRENCY");
					}

					list["offset"] = list.Value<int>("offset") + 3;
				}

				var all = Opponents.Properties().ToList();
				list["harvester_battle_list"] = new JArray(Enumerable.Range(list.Value<int>("offset"), 3).Select(i => Target(all[i % all.Count].Name)));
				list["battle_list_next_refresh_time"] = Now + 3600;
				return Reply.Results(State.Model("player"), State.Model("player_harvester_pvp_match_list"));
			}

			private JObject Target(string playerId)
			{
				JObject opponent = (JObject)Opponents[playerId];
				return new JObject
				{
					["unique_id"] = opponent["harvester"]["unique_id"],
					["player_id"] = playerId,
					["player_name"] = opponent["player_name"],
					["guild_tag"] = opponent["guild_tag"],
					["team_power"] = opponent["team_power"],
					["harvester"] = opponent["harvester"].DeepClone(),
				};
			}

			private JArray Reports
			{
				get { return State.List("player_pvp_report_list", "reports"); }
			}

			/// <summary>
			/// The mines of the player who raided the player in the given report.
			/// </summary>
			public Reply RevengeList(int reportId)
			{
				JObject report = Reports.OfType<JObject>().FirstOrDefault(x => x.Value<int>("unique_id") == reportId);
				if (report == null || report.Value<bool>("revenged") || Opponents[(string)report["attacker_player_id"]] == null)
				{
					return Reply.Failed("INVALID_REQUEST");
				}

				JObject list = State.Section("player_harvester_pvp_match_list");
				list["revenge_battle_list"] = new JArray(Target((string)report["attacker_player_id"]));
				list["revenge_report_id"] = reportId;
				return Reply.Results(State.Model("player_harvester_pvp_match_list"));
			}

			private Dictionary<string, object> Dungeon(int type)
			{
				return StaticData.Row("dungeon", "type", type);
			}

			/// <summary>
			/// params: source type, battle params (harvester_unique_id or revenge_unique_id for a
			/// mine; castle_id, koh_id for a castle; none for the arena). Picks the opponent, counts
			/// the attempt and sends the opponent's battle team.
			/// </summary>
			public Reply Enter(Request request)
			{
				string source = request.Tail.Replace("-", string.Empty).Replace("_", string.Empty).ToLowerInvariant();
				JObject battleParams = request.Params.Count > 1 && request.Params[1] is JObject given ? given : new JObject();
				string opponentId;
				Dictionary<string, object> dungeon;
				switch (source)
				{
					case "pvpharvester":
						int revengeId = battleParams.Value<int?>("revenge_unique_id").GetValueOrDefault();
						JArray targets = State.Section("player_harvester_pvp_match_list")[revengeId > 0 ? "revenge_battle_list" : "harvester_battle_list"] as JArray;
						int targetId = revengeId > 0 ? revengeId : battleParams.Value<int?>("harvester_unique_id").GetValueOrDefault();
						JObject target = targets == null ? null : targets.OfType<JObject>().FirstOrDefault(x => x.Value<int>("unique_id") == targetId);
						if (target == null)
						{
							return Reply.Failed("INVALID_REQUEST");
						}

						opponentId = (string)target["player_id"];
						dungeon = Dungeon(revengeId > 0 ? RevengeDungeon : HarvesterDungeon);
						break;
					case "pvpbattle":
						// The opponent nearest the player's trophies, other than the last one fought.
						string last = (string)State.Section("player_pvp_battle")["match_player_id"];
						int trophies = State.Player.Value<int>("trophies");
						opponentId = Opponents.Properties().Where(x => x.Name != last)
							.OrderBy(x => Math.Abs(x.Value.Value<int>("trophies") - trophies)).First().Name;
						dungeon = Dungeon(ArenaDungeon);
						break;
					case "pvpcastle":
					case "pvpkoh":
						// A castle of the running KOH that another player holds, for its energy.
						JObject castle = Castle(battleParams.Value<int?>("castle_id").GetValueOrDefault());
						dungeon = Dungeon(CastleDungeon);
						int energy = (int)EventValue(StaticData.Value(dungeon, "koh_energy_cost"));
						if (ActiveKohId() != battleParams.Value<int?>("koh_id") || castle == null || Opponents[(string)castle["player_id"] ?? string.Empty] == null)
						{
							return Reply.Failed("INVALID_REQUEST");
						}

						if (State.ResourceNow("koh_energy") < energy)
						{
							return Reply.Failed("NOT_ENOUGH_ENERGY");
						}

						State.AddResource("koh_energy", -energy);
						opponentId = (string)castle["player_id"];
						break;
					default:
						return Reply.Failed("INVALID_REQUEST");
				}

				JObject info = DungeonEndpoints.CooldownInfo(State, StaticData.Number(dungeon, "group_id"));
				long maxAttempts = StaticData.Number(dungeon, "max_num_attempts_per_recurrence");
				if (maxAttempts > 0 && info.Value<int>("num_attempted") >= maxAttempts)
				{
					return Reply.Failed("INVALID_REQUEST");
				}

				info["num_attempted"] = info.Value<int>("num_attempted") + 1;
				JObject opponent = (JObject)Opponents[opponentId];
				JObject battle = State.Section("player_pvp_battle");
				battle.RemoveAll();
				battle.Merge(new JObject
				{
					["source"] = source,
					["match_type"] = source == "pvpbattle" ? "Duel" : source == "pvpharvester" ? "PlayerHarvesterPvp" : "KohCastle",
					["dungeon_id"] = StaticData.Number(dungeon, "id"),
					["time_entered"] = Now,
					["finished"] = false,
					["battle_params"] = battleParams,
					["match_player_id"] = opponentId,
					["match_player_name"] = opponent["player_name"],
					["match_player_guild_tag"] = opponent["guild_tag"],
					["match_player_vip_level"] = 0,
					["match_player_heroes"] = opponent["heroes"].DeepClone(),
					["match_player_equipment"] = opponent["equipment"].DeepClone(),
					["match_player_enchants"] = new JArray(),
					["match_player_guild_item_ranks"] = new JArray(),
				});
				return Reply.Results(State.Model("player_pvp_battle"), State.Model("player_dungeon_list"), State.Model("player"));
			}

			/// <summary>
			/// params: time entered, heroes controlled, player won, client version, battle result,
			/// battle params. A won raid takes the mine's stealable share; a won revenge also marks
			/// the report; an arena fight moves the player's trophies, league and win streak.
			/// </summary>
			public Reply Finish(Request request)
			{
				string source = request.Tail.Replace("-", string.Empty).Replace("_", string.Empty).ToLowerInvariant();
				JObject battle = State.Section("player_pvp_battle");
				if ((string)battle["source"] != source || battle.Value<bool>("finished") || request.IntParam(0) != battle.Value<int>("time_entered"))
				{
					return Reply.Failed("INVALID_REQUEST");
				}

				battle["finished"] = true;
				bool won = request.BoolParam(2);
				var flashInfo = new FlashInfo();
				var changed = new List<JObject> { State.Model("player_pvp_battle") };
				JObject opponent = (JObject)Opponents[(string)battle["match_player_id"]];
				if (won)
				{
					// The fight's loot, granted as other rewards' loot category groups are: the arena's is
					// the player's league's (as the fight screen lists it), another fight's its dungeon's.
					int dungeonId = battle.Value<int>("dungeon_id");
					long lootGroupId = source == "pvpbattle"
						? (long)EventValue(StaticData.Value(StaticData.Row("pvp_league", "id", State.Player.Value<int>("static_league_id")), "loot_category_group_id"))
						: StaticData.Number(StaticData.Row("dungeon", "id", dungeonId), "loot_category_group_id");
					Rewards.LootGroup(State, StaticData, lootGroupId, FlashInfo.Source(request.Tail.Replace("-", "_").ToLowerInvariant(), dungeonId: dungeonId), flashInfo);
					if (flashInfo.HasItems)
					{
						changed.Add(State.Model("player_item_list"));
					}

					if (flashInfo.HasEquipment)
					{
						changed.Add(State.Model("player_equipment_list"));
					}
				}

				if (source == "pvpbattle")
				{
					JObject flash = Arena(opponent, won, flashInfo);
					changed.Add(State.Model("player"));
					changed.Add(flash);
					return Reply.Results(changed.ToArray());
				}

				if (source != "pvpharvester")
				{
					// A won castle changes hands.
					JObject castle = Castle(battle["battle_params"].Value<int>("castle_id"));
					if (won && castle != null && (string)castle["player_id"] == (string)battle["match_player_id"])
					{
						castle["player_id"] = State.Player["id"];
						castle["player_name"] = State.Player["player_name"];
						castle["guild_id"] = State.Player["guild_id"];
						castle["guild_tag"] = State.Player["guild_tag"];
						castle["team_power"] = 0;
						castle["health"] = castle["max_health"];
						castle["version"] = castle.Value<int>("version") + 1;
						var model = new JObject { ["client_type"] = "koh_castle" };
						model.Merge(castle);
						changed.Add(model);
					}

					changed.Add(State.Model("player"));
					changed.Add(flashInfo.ToModel());
					return Reply.Results(changed.ToArray());
				}

				if (won)
				{
					// The share harvested so far that was not stolen yet, at least the mine's minimum.
					JObject mine = (JObject)opponent["harvester"];
					var staticHarvester = StaticData.Row("harvester", "id", mine.Value<int>("static_id"));
					double hours = Convert.ToDouble(StaticData.Value(staticHarvester, "harvest_duration_hours"));
					double progress = Math.Clamp(1 - (mine.Value<long>("end_time") - Now) / (hours * 3600), 0, 1);
					double stolen = mine.Value<double>("stolen_percentage");
					double share = Math.Min(1 - stolen, Math.Max(Convert.ToDouble(StaticData.Value(staticHarvester, "min_stealable_percent")), progress * (1 - stolen)));
					Grant(mine.Value<int>("static_id"), share, FlashInfo.Source("pvp_harvester"), flashInfo);
					mine["stolen_percentage"] = stolen + share;
					int revengeId = battle["battle_params"].Value<int?>("revenge_unique_id").GetValueOrDefault();
					JObject report = Reports.OfType<JObject>().FirstOrDefault(x => x.Value<int>("unique_id") == State.Section("player_harvester_pvp_match_list").Value<int>("revenge_report_id"));
					if (revengeId > 0 && report != null)
					{
						report["revenged"] = true;
						changed.Add(State.Model("player_pvp_report_list"));
					}

					changed.Add(State.Model("player"));
				}

				changed.Add(flashInfo.ToModel());
				return Reply.Results(changed.ToArray());
			}

			private JArray Castles
			{
				get { return State.List("koh_castle_list", "castles"); }
			}

			private JObject Castle(int staticId)
			{
				return Castles.OfType<JObject>().FirstOrDefault(x => x.Value<int>("static_id") == staticId);
			}

			/// <summary>
			/// The id of the castles' KOH while the event of its tag runs, else null.
			/// </summary>
			private int? ActiveKohId()
			{
				int kohId = State.Section("koh_castle_list").Value<int>("koh_id");
				string tag = (string)StaticData.Value(StaticData.Row("koh", "id", kohId), "limited_tag");
				return StaticData.TagRuns(tag) ? kohId : (int?)null;
			}

			/// <summary>
			/// The castles of the running KOH, with the scores of the player's guild's members;
			/// nothing while none runs.
			/// </summary>
			public Reply ActiveKoh()
			{
				JObject guild = GuildEndpoints.Mine(State);
				var members = guild == null ? Enumerable.Empty<string>() : guild["members"].Select(x => (string)x["member_id"]);
				State.Section("koh_castle_list")["guild_rankings"] = new JArray(members.Where(x => KohScores[x] != null).OrderByDescending(x => (long)KohScores[x]).Select(x => new JObject { ["name"] = x, ["score"] = KohScores[x] }));
				return ActiveKohId() == null ? Reply.Results() : Reply.Results(State.Model("koh_castle_list"));
			}

			/// <summary>
			/// Pays out an earned KOH reward: its score in coins.
			/// </summary>
			public Reply ClaimKohReward(string name)
			{
				JArray rewards = State.List("koh_player_reward_list", "player_rewards");
				JObject reward = rewards.OfType<JObject>().FirstOrDefault(x => (string)x["name"] == name);
				if (reward == null)
				{
					return Reply.Failed("INVALID_REQUEST");
				}

				State.AddCurrency("soft_currency", reward.Value<long>("score"));
				reward.Remove();
				return Reply.Results(State.Model("player"), State.Model("koh_player_reward_list"));
			}

			private static double EventValue(object column)
			{
				JObject pair = column is string text && text.Trim().StartsWith("[") ? JArray.Parse(text).OfType<JObject>().FirstOrDefault() : null;
				return pair != null ? pair.Value<double>("value") : 0;
			}

			/// <summary>
			/// Trophies won or lost against the opponent, the league they put the player in, the win
			/// streak (a loss ends it), and on a win the gold of the league the player fought in.
			/// </summary>
			private JObject Arena(JObject opponent, bool won, FlashInfo flashInfo)
			{
				int oldTrophies = State.Player.Value<int>("trophies");
				int oldLeague = State.Player.Value<int>("static_league_id");
				int trophies = Math.Max(0, oldTrophies + (won ? 30 : -10));
				int league = Leagues.Properties().Where(x => trophies >= (int)x.Value).Select(x => int.Parse(x.Name)).Max();
				State.Player["trophies"] = trophies;
				State.Player["static_league_id"] = league;
				State.Player["pvp_streak"] = won ? State.Player.Value<int>("pvp_streak") + 1 : 0;
				if (won)
				{
					var row = StaticData.Row("pvp_league", "id", oldLeague);
					int gold = JArray.Parse((string)StaticData.Value(row, "soft_currency_reward"))[0].Value<int>("value");
					Rewards.Currency(State, "soft_currency", gold, FlashInfo.Source("pvp_battle"), flashInfo);
				}

				JObject flash = flashInfo.ToModel();
				flash["changed_trophies"] = new JObject { ["old_value"] = oldTrophies, ["new_value"] = trophies };
				if (league != oldLeague)
				{
					flash["changed_league"] = new JObject { ["old_value"] = oldLeague, ["new_value"] = league };
				}

				return flash;
			}
		}
	}
}
