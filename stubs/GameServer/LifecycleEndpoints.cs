// Stand-in for the game's server: the devices of a third-party account. user/get-all-devices answers
// the users (devices) linked to the account: this device's user when it is linked, and the other
// players' devices, plain seeded data (stubs/GameServer/lifecycle.json).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class LifecycleEndpoints
	{
		private static readonly Lazy<JArray> Devices = new Lazy<JArray>(() =>
			(JArray)JObject.Parse(File.ReadAllText(Path.Combine(GameServer.RepositoryRoot, "stubs", "GameServer", "lifecycle.json")))["devices"]);

		public static void Register(GameServer server)
		{
			server.Route("user/get-all-devices", request => GetAllDevices(server.State, request));
		}

		/// <summary>
		/// params: the third-party player id, the login type ("googleplay", "gamecenter").
		/// </summary>
		private static Reply GetAllDevices(PlayerState state, Request request)
		{
			string field = Endpoints.ThirdPartyField(request.StringParam(1));
			var users = new JArray();
			if (field != null && request.StringParam(0) != null)
			{
				foreach (JObject user in new[] { state.Model("user") }.Concat(Devices.Value.OfType<JObject>()).Where(x => (string)x[field] == request.StringParam(0)))
				{
					var model = new JObject { ["client_type"] = "user" };
					model.Merge(user);
					users.Add(model);
				}
			}

			return Reply.Results(new JObject { ["client_type"] = "user_list", ["users"] = users });
		}
	}
}
