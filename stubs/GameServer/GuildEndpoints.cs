// Stand-in for the game's server: the guild endpoints (guild/...). The other players' guilds are
// plain seeded data (stubs/GameServer/guilds.json), kept in the server's state beside the player
// (section "guilds") and changed as the requests ask: the player creates, joins, asks to join or
// leaves a guild; a member with the rank's permission (001_Assets/Data/guild.sql) edits the
// guild's messages, tag and auto-join setting, answers join requests, kicks, promotes and hands
// over the lead; members post on the wall and delete posts.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class GuildEndpoints
	{
		public static void Register(GameServer server)
		{
			PlayerState state = server.State;
			StaticData staticData = server.StaticData;
			JArray guilds = state.List("guilds", "guilds");
			guilds.Merge(GameServer.Seed("guilds.json")["guilds"]);
			var g = new Guilds { State = state, StaticData = staticData, All = guilds };

			server.Route("guild/get-join-list", request => Reply.Results(g.InfoList(x => g.Mine == null)));
			server.Route("guild/search", request => Reply.Results(g.InfoList(x => Matches(x, request.StringParam(0)))));
			server.Route("guild/get-summary", request => g.Find(request.StringParam(0)) is JObject guild ? Reply.Results(g.Info(guild)) : Reply.Failed("INVALID_REQUEST"));
			server.Route("guild/create", request => g.Create(request));
			server.Route("guild/request-join", request => g.RequestJoin(request.StringParam(0)));
			server.Route("guild/get-guild-info", request => g.Member(null, (guild, me) => Reply.Results(g.Model(guild), Wall(guild))));
			server.Route("guild/leave", request => g.Member(null, (guild, me) => g.Leave(guild, me)));
			server.Route("guild/edit-motd", request => g.Member("edit_motd", (guild, me) => g.Set(guild, "motd", request.StringParam(0))));
			server.Route("guild/edit-recruitment-msg", request => g.Member("change_guild_settings", (guild, me) => g.Set(guild, "recruitment_msg", request.StringParam(0))));
			server.Route("guild/change-autojoin-setting", request => g.Member("change_guild_settings", (guild, me) => g.Set(guild, "autojoin", request.BoolParam(0))));
			server.Route("guild/edit-tag", request => g.Member("change_guild_settings", (guild, me) =>
			{
				state.Player["guild_tag"] = request.StringParam(0);
				g.Set(guild, "guild_tag", request.StringParam(0));
				return Reply.Results(state.Model("player"), g.Model(guild));
			}));
			server.Route("guild/accept-join", request => g.Member("accept_join_request", (guild, me) => g.AnswerJoin(guild, request.StringParam(0), true)));
			server.Route("guild/reject-join", request => g.Member("accept_join_request", (guild, me) => g.AnswerJoin(guild, request.StringParam(0), false)));
			server.Route("guild/reject-all-join", request => g.Member("accept_join_request", (guild, me) =>
			{
				((JArray)guild["join_requests"]).Clear();
				return Reply.Results(g.Model(guild));
			}));
			server.Route("guild/kick-member", request => g.Member("kick_member", (guild, me) => g.Outranked(guild, me, request.StringParam(0), member =>
			{
				member.Remove();
				return Reply.Results(g.Model(guild));
			})));
			server.Route("guild/change-rank", request => g.Member(null, (guild, me) => g.Outranked(guild, me, request.StringParam(0), member =>
			{
				int rank = request.IntParam(1);
				int own = me.Value<int>("rank_id");
				if (rank <= 1 || (own != 1 && rank <= own) || staticData.Row("guild_rank", "rank", rank) == null)
				{
					return Reply.Failed("INVALID_REQUEST");
				}

				member["rank_id"] = rank;
				return Reply.Results(g.Model(guild));
			})));
			server.Route("guild/change-leader", request => g.Member(null, (guild, me) => g.Outranked(guild, me, request.StringParam(0), member =>
			{
				if (me.Value<int>("rank_id") != 1)
				{
					return Reply.Failed("INVALID_REQUEST");
				}

				member["rank_id"] = 1;
				me["rank_id"] = 2;
				return Reply.Results(g.Model(guild));
			})));
			server.Route("guild/post-wall-message", request => g.Member(null, (guild, me) =>
			{
				var posts = (JArray)guild["wall_posts"];
				posts.AddFirst(new JObject
				{
					["unique_id"] = posts.Select(x => (int)x["unique_id"]).DefaultIfEmpty(0).Max() + 1,
					["poster_id"] = state.Player["id"],
					["poster_name"] = state.Player["player_name"],
					["post"] = request.StringParam(0),
					["time_created"] = DateTime.UtcNow,
				});
				return Reply.Results(Wall(guild));
			}));
			server.Route("guild/delete-wall-message", request => g.Member(null, (guild, me) =>
			{
				JToken post = guild["wall_posts"].FirstOrDefault(x => (int)x["unique_id"] == request.IntParam(0));
				JToken poster = post == null ? null : guild["members"].FirstOrDefault(x => (string)x["member_id"] == (string)post["poster_id"]);
				if (post == null || ((string)post["poster_id"] != (string)me["member_id"]
					&& !(g.Permissions(me).Contains("delete_wall_post") && (poster == null || (int)poster["rank_id"] >= (int)me["rank_id"]))))
				{
					return Reply.Failed("INVALID_REQUEST");
				}

				post.Remove();
				return Reply.Results(Wall(guild));
			}));
		}

		/// <summary>
		/// The guild a player (the player or another) belongs to now, or null outside a guild.
		/// </summary>
		public static JObject GuildOf(PlayerState state, string id)
		{
			return state.List("guilds", "guilds").OfType<JObject>().FirstOrDefault(x => x["members"].Any(m => (string)m["member_id"] == id));
		}

		/// <summary>
		/// The guild the player's state names, or null outside a guild. The player is its member:
		/// a state that names a guild without the player among its members (as a seed may) makes
		/// the player a member.
		/// </summary>
		public static JObject Mine(PlayerState state)
		{
			JObject guild = state.List("guilds", "guilds").OfType<JObject>().FirstOrDefault(x => (string)x["id"] == (string)state.Player["guild_id"]);
			if (guild != null && !guild["members"].Any(x => (string)x["member_id"] == (string)state.Player["id"]))
			{
				((JArray)guild["members"]).Add(NewMember(state, 3));
			}

			return guild;
		}

		/// <summary>
		/// The player's guild as its members see it (see Guilds.Model), or null outside a guild.
		/// </summary>
		public static JObject Model(PlayerState state, StaticData staticData)
		{
			JObject guild = Mine(state);
			return guild == null ? null : new Guilds { State = state, StaticData = staticData, All = state.List("guilds", "guilds") }.Model(guild);
		}

		private static JObject NewMember(PlayerState state, int rank)
		{
			return new JObject
			{
				["member_id"] = state.Player["id"],
				["rank_id"] = rank,
				["guild_restock_currency"] = 0,
				["time_joined"] = DateTime.UtcNow,
			};
		}

		private static bool Matches(JToken guild, string term)
		{
			return string.IsNullOrEmpty(term) || ((string)guild["guild_name"]).Contains(term, StringComparison.OrdinalIgnoreCase)
				|| ((string)guild["guild_tag"] ?? string.Empty).Contains(term, StringComparison.OrdinalIgnoreCase);
		}

		private static JObject Wall(JObject guild)
		{
			return new JObject { ["client_type"] = "guild_wall", ["wall_posts"] = guild["wall_posts"].DeepClone() };
		}

		private sealed class Guilds
		{
			public PlayerState State;
			public StaticData StaticData;
			public JArray All;

			public JObject Find(string id)
			{
				return All.OfType<JObject>().FirstOrDefault(x => (string)x["id"] == id);
			}

			/// <summary>
			/// The player's guild, or null outside a guild.
			/// </summary>
			public JObject Mine
			{
				get { return GuildEndpoints.Mine(State); }
			}

			public List<string> Permissions(JToken member)
			{
				return StaticData.Rows("guild_rank_permission", "rank", (int)member["rank_id"]).Select(x => (string)StaticData.Value(x, "permission")).ToList();
			}

			/// <summary>
			/// Runs an action of the player's guild as the player's member record, when the
			/// player is in a guild and the rank gives the permission (if one is named).
			/// </summary>
			public Reply Member(string permission, Func<JObject, JObject, Reply> action)
			{
				JObject guild = Mine;
				if (guild == null)
				{
					return Reply.Failed("CANNOT_PERFORM_ACTION_OUTSIDE_OF_GUILD");
				}

				var me = (JObject)guild["members"].First(x => (string)x["member_id"] == (string)State.Player["id"]);
				return permission == null || Permissions(me).Contains(permission) ? action(guild, me) : Reply.Failed("INVALID_REQUEST");
			}

			/// <summary>
			/// Runs an action on another member who ranks below the player.
			/// </summary>
			public Reply Outranked(JObject guild, JObject me, string memberId, Func<JObject, Reply> action)
			{
				var member = (JObject)guild["members"].FirstOrDefault(x => (string)x["member_id"] == memberId);
				return member != null && member != me && (int)member["rank_id"] > (int)me["rank_id"] ? action(member) : Reply.Failed("INVALID_REQUEST");
			}

			public Reply Set(JObject guild, string field, JToken value)
			{
				guild[field] = value;
				return Reply.Results(Model(guild));
			}

			/// <summary>
			/// The guild as its members see it: the player's own record is the player's profile
			/// now, and each member carries the permissions of the rank.
			/// </summary>
			public JObject Model(JObject guild)
			{
				var model = (JObject)guild.DeepClone();
				model.AddFirst(new JProperty("client_type", "guild"));
				model.Remove("wall_posts");
				foreach (JObject member in model["members"])
				{
					if ((string)member["member_id"] == (string)State.Player["id"])
					{
						member["member_name"] = State.Player["player_name"];
						member["member_level"] = State.Player["level"];
						member["member_trophies"] = State.Player["trophies"];
						member["member_league_id"] = State.Player["static_league_id"];
					}

					member["permissions"] = new JArray(Permissions(member));
				}

				return model;
			}

			public JObject Info(JObject guild)
			{
				JToken members = Model(guild)["members"];
				JToken leader = members.FirstOrDefault(x => (int)x["rank_id"] == 1);
				return new JObject
				{
					["client_type"] = "guild_info",
					["id"] = guild["id"],
					["guild_name"] = guild["guild_name"],
					["guild_tag"] = guild["guild_tag"],
					["leader_name"] = leader?["member_name"],
					["leader_guild_tag"] = guild["guild_tag"],
					["level"] = guild["level"],
					["member_count"] = members.Count(),
					["trophies"] = members.Sum(x => (int)x["member_trophies"]),
					["recruitment_msg"] = guild["recruitment_msg"],
					["autojoin"] = guild["autojoin"],
				};
			}

			public JObject InfoList(Func<JObject, bool> where)
			{
				return new JObject { ["client_type"] = "guild_info_list", ["guild_infos"] = new JArray(All.OfType<JObject>().Where(where).Select(Info)) };
			}

			/// <summary>
			/// params: name, auto-join, minimum trophies, minimum level. The player leads the new
			/// guild; its price (game prop guild_create_cost) is paid in gold.
			/// </summary>
			public Reply Create(Request request)
			{
				string name = (request.StringParam(0) ?? string.Empty).Trim();
				long cost = (long)StaticData.GamePropNumber("guild_create_cost");
				if (Mine != null)
				{
					return Reply.Failed("INVALID_REQUEST");
				}

				if (name.Length < 3)
				{
					return Reply.Failed("GUILD_NAME_TOO_SHORT");
				}

				if (All.Any(x => string.Equals((string)x["guild_name"], name, StringComparison.OrdinalIgnoreCase)))
				{
					return Reply.Failed("GUILD_NAME_TAKEN");
				}

				if (State.Currency("soft_currency") < cost)
				{
					return Reply.Failed("NOT_ENOUGH_SOFT_CURRENCY");
				}

				State.AddCurrency("soft_currency", -cost);
				var guild = new JObject
				{
					["id"] = "g-" + (All.Select(x => int.Parse(((string)x["id"]).Substring(2))).DefaultIfEmpty(3000).Max() + 1),
					["guild_name"] = name,
					["guild_tag"] = null,
					["autojoin"] = request.BoolParam(1),
					["level"] = 1,
					["motd"] = null,
					["recruitment_msg"] = null,
					["members"] = new JArray(),
					["join_requests"] = new JArray(),
					["wall_posts"] = new JArray(),
				};
				All.Add(guild);
				return Join(guild, 1);
			}

			/// <summary>
			/// An auto-join guild admits the player at once; another records the request.
			/// </summary>
			public Reply RequestJoin(string guildId)
			{
				JObject guild = Find(guildId);
				if (guild == null || Mine != null)
				{
					return Reply.Failed("INVALID_REQUEST");
				}

				if (guild.Value<bool>("autojoin"))
				{
					return Join(guild, 3);
				}

				var requests = (JArray)guild["join_requests"];
				if (!requests.Any(x => (string)x["requester_id"] == (string)State.Player["id"]))
				{
					requests.Add(new JObject
					{
						["requester_id"] = State.Player["id"],
						["requester_name"] = State.Player["player_name"],
						["requester_level"] = State.Player["level"],
						["requester_trophies"] = State.Player["trophies"],
						["requester_league_id"] = State.Player["static_league_id"],
						["time_created"] = DateTime.UtcNow,
					});
				}

				return Reply.Results(State.Model("player"));
			}

			private Reply Join(JObject guild, int rank)
			{
				foreach (JToken request in All.SelectMany(x => x["join_requests"]).Where(x => (string)x["requester_id"] == (string)State.Player["id"]).ToList())
				{
					request.Remove();
				}

				((JArray)guild["members"]).Add(NewMember(State, rank));
				State.Player["guild_id"] = guild["id"];
				State.Player["guild_tag"] = guild["guild_tag"];
				return Reply.Results(State.Model("player"), Model(guild), Wall(guild));
			}

			/// <summary>
			/// The player leaves; a leader hands the lead to the next in rank, and a guild left
			/// empty is gone.
			/// </summary>
			public Reply Leave(JObject guild, JObject me)
			{
				me.Remove();
				JToken next = guild["members"].OrderBy(x => (int)x["rank_id"]).ThenBy(x => (DateTime)x["time_joined"]).FirstOrDefault();
				if (next == null)
				{
					guild.Remove();
				}
				else if ((int)me["rank_id"] == 1)
				{
					next["rank_id"] = 1;
				}

				State.Player["guild_id"] = null;
				State.Player["guild_tag"] = null;
				return Reply.Results(State.Model("player"));
			}

			/// <summary>
			/// Approves (the requester leaves any other guild and joins as a member) or denies a
			/// join request.
			/// </summary>
			public Reply AnswerJoin(JObject guild, string requesterId, bool approve)
			{
				JToken request = guild["join_requests"].FirstOrDefault(x => (string)x["requester_id"] == requesterId);
				if (request == null)
				{
					return Reply.Failed("INVALID_REQUEST");
				}

				request.Remove();
				if (approve)
				{
					foreach (JToken old in All.SelectMany(x => x["members"]).Where(x => (string)x["member_id"] == requesterId).ToList())
					{
						old.Remove();
					}

					((JArray)guild["members"]).Add(new JObject
					{
						["member_id"] = requesterId,
						["member_name"] = request["requester_name"],
						["member_level"] = request["requester_level"],
						["member_trophies"] = request["requester_trophies"],
						["member_league_id"] = request["requester_league_id"],
						["rank_id"] = 3,
						["guild_restock_currency"] = 0,
						["time_joined"] = DateTime.UtcNow,
					});
				}

				return Reply.Results(Model(guild));
			}
		}
	}
}
