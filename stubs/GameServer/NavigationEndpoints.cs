// Stand-in for the game's server: the settings' and player info's endpoints. player/change-name
// renames the player (refusing an empty name or one another player has); the other players'
// public profiles, which player/get-player-info answers, are plain seeded data
// (stubs/GameServer/players.json).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class NavigationEndpoints
	{
		internal static readonly Lazy<JArray> Players = new Lazy<JArray>(() =>
			(JArray)GameServer.Seed("players.json")["players"]);

		public static void Register(GameServer server)
		{
			server.Route("player/change-name", request => ChangeName(server.State, request));
		}

		/// <summary>
		/// params: the new name.
		/// </summary>
		private static Reply ChangeName(PlayerState state, Request request)
		{
			string name = (request.StringParam(0) ?? string.Empty).Trim();
			if (name.Length == 0 || Players.Value.Any(x => string.Equals((string)x["player_name"], name, StringComparison.OrdinalIgnoreCase)))
			{
				return Reply.Failed("INVALID_PLAYER_NAME");
			}

			state.Player["player_name"] = name;
			state.Player["player_name_last_updated"] = (long)PlayerState.Now;
			return Reply.Results(state.Model("player"));
		}

		/// <summary>
		/// The public profile of a seeded player, its equipment in the shape of the player's own.
		/// </summary>
		public static Reply PlayerInfo(PlayerState state, string id)
		{
			var player = (JObject)Players.Value.FirstOrDefault(x => (string)x["id"] == id);
			if (player == null)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			// The guild is the one the player belongs to now, as the guilds' state holds it.
			var info = (JObject)player.DeepClone();
			JObject guild = GuildEndpoints.GuildOf(state, id);
			info["guild_id"] = guild?["id"];
			info["guild_name"] = guild?["guild_name"];
			info["guild_tag"] = guild?["guild_tag"];
			info.AddFirst(new JProperty("client_type", "player_info"));
			foreach (JObject equipment in info["equipment"])
			{
				equipment.Merge(new JObject { ["xp"] = 0, ["stat_boost"] = 0.0, ["num_affixes_unlocked"] = 0, ["affixes"] = new JArray(), ["pvp_defence"] = false, ["time_created"] = player["last_login_time"] });
			}

			info["enchants"] = new JArray();
			info["guild_item_ranks"] = new JArray();
			return Reply.Results(info);
		}
	}
}
