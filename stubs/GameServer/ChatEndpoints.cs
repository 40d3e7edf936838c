// Stand-in for the game's server: the chat endpoints (player/get-player_id-by-name,
// player/add-to-chat-block-list, player/remove-from-chat-block-list) and the light service the
// "/light" chat command calls (GET /light/token=…&text=<colour>). Other players are the seeded
// profiles of players.json (NavigationEndpoints.Players), looked up by name or id, their guild from
// the guilds' state; the block list is the player's player_chat_block_list;
// the light's last colour is kept in the server section as "light_color".
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class ChatEndpoints
	{
		public static void Register(GameServer server)
		{
			PlayerState state = server.State;
			server.Route("player/get-player_id-by-name", request => GetPlayerIdByName(state, request));
			server.Route("player/add-to-chat-block-list", request => AddToChatBlockList(state, request));
			server.Route("player/remove-from-chat-block-list", request => RemoveFromChatBlockList(state, request));
			server.Route("light/*", request => Light(state, request));
		}

		/// <summary>
		/// params: a player's name. The player's id, name and guild tag as player info.
		/// </summary>
		private static Reply GetPlayerIdByName(PlayerState state, Request request)
		{
			var player = (JObject)NavigationEndpoints.Players.Value.Append(state.Player).FirstOrDefault(x => (string)x["player_name"] == request.StringParam(0));
			if (player == null)
			{
				return Reply.Failed("PLAYER_NOT_FOUND");
			}

			JObject guild = GuildEndpoints.GuildOf(state, (string)player["id"]);
			return Reply.Results(new JObject
			{
				["client_type"] = "player_info",
				["id"] = player["id"],
				["player_name"] = player["player_name"],
				["guild_id"] = guild?["id"],
				["guild_tag"] = guild?["guild_tag"],
			});
		}

		/// <summary>
		/// params: the id of another player, who joins the block list (once).
		/// </summary>
		private static Reply AddToChatBlockList(PlayerState state, Request request)
		{
			var player = (JObject)NavigationEndpoints.Players.Value.FirstOrDefault(x => (string)x["id"] == request.StringParam(0));
			if (player == null)
			{
				return Reply.Failed("PLAYER_NOT_FOUND");
			}

			JArray blocked = state.List("player_chat_block_list", "blocked_players");
			if (!blocked.Any(x => (string)x["blocked_player_id"] == (string)player["id"]))
			{
				blocked.Add(new JObject { ["blocked_player_id"] = player["id"], ["blocked_player_name"] = player["player_name"] });
			}

			return Reply.Results(state.Model("player_chat_block_list"));
		}

		/// <summary>
		/// params: the id of a blocked player, who leaves the block list.
		/// </summary>
		private static Reply RemoveFromChatBlockList(PlayerState state, Request request)
		{
			JArray blocked = state.List("player_chat_block_list", "blocked_players");
			JToken entry = blocked.FirstOrDefault(x => (string)x["blocked_player_id"] == request.StringParam(0));
			if (entry == null)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			entry.Remove();
			return Reply.Results(state.Model("player_chat_block_list"));
		}

		/// <summary>
		/// The tail is "token=…&amp;text=&lt;six-digit colour&gt;": the light takes the colour.
		/// </summary>
		private static Reply Light(PlayerState state, Request request)
		{
			string color = request.Tail.Split('&').Select(x => x.Split('=')).Where(x => x.Length == 2 && x[0] == "text").Select(x => x[1]).FirstOrDefault();
			if (color == null || color.Length != 6)
			{
				return Reply.NotFound("no colour in " + request.Tail);
			}

			state.Server["light_color"] = color;
			return Reply.Json(new JObject { ["success"] = true, ["text"] = color });
		}
	}
}
