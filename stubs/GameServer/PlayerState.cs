// Stand-in for the game's server: the one player's state, kept in memory. It is seeded from a plain
// data file (stubs/GameServer/player.json) whose sections are the models in the shape the client
// parses, by client type ("user", "player", "player_hero_list", "player_equipment_list",
// "player_item_list", "player_goal_list", "player_dungeon_list", "player_chat_block_list"), plus
// "server": the server's own names (for the server picker) and the app and asset versions it
// reports in the game metadata, and "new_player": the sections a new device's player starts from.
// Endpoints change these models and send back the changed ones. Each device (the HoL-Device-Id of
// a request) has its own player: the seeded one is the first device's, any other new device gets
// a new player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public sealed class PlayerState
	{
		/// <summary>
		/// The regenerating resources: the name the client sends (snake_case of ResourceType), the
		/// player's field holding its total, and the stem of its game props (_regen_per_minute,
		/// _refill_cost).
		/// </summary>
		private static readonly string[][] Resources =
		{
			new[] { "energy", "total_energy" },
			new[] { "stamina", "total_stamina" },
			new[] { "spirit", "total_spirit" },
			new[] { "raid_boss_energy", "total_raidboss_energy" },
			new[] { "koh_energy", "total_koh_energy" },
		};

		private readonly JObject _seed;
		private readonly Dictionary<string, JObject> _devices = new Dictionary<string, JObject>();
		private readonly StaticData _staticData;
		private JObject _data;

		public PlayerState(string path, StaticData staticData)
		{
			_data = _seed = JObject.Parse(File.ReadAllText(path));
			_staticData = staticData;

			// Resources regenerate from the moment the server starts.
			double now = Now;
			foreach (string[] resource in Resources)
			{
				if (Player.Value<double?>(resource[0] + "_last_updated").GetValueOrDefault() <= 0)
				{
					Player[resource[0] + "_last_updated"] = now;
				}
			}
		}

		public static double Now
		{
			get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0; }
		}

		public JObject Server
		{
			get { return (JObject)_seed["server"] ?? Section("server"); }
		}

		public List<string> ServerNames
		{
			get { return Server["names"] is JArray names ? names.Select(x => (string)x).ToList() : new List<string>(); }
		}

		public JObject User
		{
			get { return Section("user"); }
		}

		public JObject Player
		{
			get { return Section("player"); }
		}

		/// <summary>
		/// Makes the device's player the one the endpoints see. A new device other than the first
		/// gets a new player from "new_player", with the next free id, level 1 and its tutorial to do.
		/// </summary>
		public void UseDevice(string deviceId)
		{
			if (deviceId == null)
			{
				return;
			}

			if (!_devices.TryGetValue(deviceId, out JObject data))
			{
				data = _devices.Count == 0 ? _seed : (JObject)Section("new_player", _seed).DeepClone();
				if (data != _seed)
				{
					string id = "p-" + (1001 + _devices.Count);
					data["user"]["player_id"] = data["player"]["id"] = id;
					data["player"]["player_name"] = "Player" + id.Substring(2);
					data["player"]["last_login_time"] = DateTime.UtcNow;
				}

				_devices[deviceId] = data;
			}

			_data = data;
		}

		public JArray List(string clientType, string field)
		{
			JObject section = Section(clientType);
			if (!(section[field] is JArray list))
			{
				list = new JArray();
				section[field] = list;
			}

			return list;
		}

		/// <summary>
		/// A copy of a section as the client receives it: its client_type first, then its fields.
		/// </summary>
		public JObject Model(string clientType)
		{
			var model = new JObject { ["client_type"] = clientType };
			model.Merge(Section(clientType));
			return model;
		}

		public JObject Section(string name, JObject data = null)
		{
			data = data ?? _data;
			if (!(data[name] is JObject section))
			{
				section = new JObject();
				data[name] = section;
			}

			return section;
		}

		/// <summary>
		/// The client's name for a resource ("raid_boss_energy", "raidboss_energy", "pve" …) as the
		/// server's field name, or null for anything that is not a regenerating resource.
		/// </summary>
		public static string ResourceName(string name)
		{
			switch ((name ?? string.Empty).Replace("_", string.Empty).ToLowerInvariant())
			{
				case "energy":
				case "pve":
					return "energy";
				case "stamina":
				case "pvp":
					return "stamina";
				case "spirit":
					return "spirit";
				case "raidbossenergy":
				case "raidbossenergypoint":
					return "raid_boss_energy";
				case "kohenergy":
					return "koh_energy";
				default:
					return null;
			}
		}

		private static string TotalField(string resource)
		{
			return Resources.First(x => x[0] == resource)[1];
		}

		/// <summary>
		/// The amount of a resource now: what was last stored plus what regenerated since, at the
		/// game prop's rate, never regenerating past the total (as the client counts it).
		/// </summary>
		public int ResourceNow(string resource)
		{
			int amount = Player.Value<int?>(resource).GetValueOrDefault();
			int total = Player.Value<int?>(TotalField(resource)).GetValueOrDefault();
			double lastUpdated = Player.Value<double?>(resource + "_last_updated").GetValueOrDefault();
			double perMinute = _staticData.GamePropNumber(resource + "_regen_per_minute");
			if (amount >= total || perMinute <= 0 || lastUpdated <= 0)
			{
				return amount;
			}

			long gained = (long)Math.Floor((Now - lastUpdated) / (60.0 / perMinute));
			return (int)Math.Min(total, amount + Math.Max(0, gained));
		}

		public int ResourceTotal(string resource)
		{
			return Player.Value<int?>(TotalField(resource)).GetValueOrDefault();
		}

		/// <summary>
		/// Adds to (or, with a negative amount, takes from) a resource as it stands now.
		/// </summary>
		public void AddResource(string resource, int amount)
		{
			Player[resource] = Math.Max(0, ResourceNow(resource) + amount);
			Player[resource + "_last_updated"] = Now;
		}

		public long Currency(string field)
		{
			return Player.Value<long?>(field).GetValueOrDefault();
		}

		public void AddCurrency(string field, long amount)
		{
			Player[field] = Currency(field) + amount;
		}

		/// <summary>
		/// Adds experience; each time the experience of the level is full and the static data has
		/// a next level, the player rises a level, its resource caps become that level's, and the
		/// capped resources are filled. Records the change of level in the flash info.
		/// </summary>
		public void AddXp(int amount, FlashInfo flashInfo)
		{
			int oldLevel = Player.Value<int?>("level").GetValueOrDefault(1);
			int level = oldLevel;
			int xp = Player.Value<int?>("xp_for_level").GetValueOrDefault() + amount;
			int needed = Player.Value<int?>("total_xp_for_level").GetValueOrDefault();
			Dictionary<string, object> next;
			while (needed > 0 && xp >= needed && (next = _staticData.Row("player_level", "level", level + 1)) != null)
			{
				xp -= needed;
				level++;
				SetCap(next, "max_energy", "energy");
				SetCap(next, "max_stamina", "stamina");
				SetCap(next, "max_spirit", "spirit");
			}

			Player["xp_for_level"] = xp;
			Player["level"] = level;
			if (level != oldLevel)
			{
				flashInfo.LeveledUp(oldLevel, level);
			}
		}

		/// <summary>
		/// Adds VIP experience; each time the experience of the VIP level is full and the static
		/// data has a next VIP level, the player rises a VIP level. Records the change in the
		/// flash info.
		/// </summary>
		public void AddVipXp(int amount, FlashInfo flashInfo)
		{
			int oldLevel = Player.Value<int>("vip_level");
			int level = oldLevel;
			int xp = Player.Value<int>("vip_xp_for_vip_level") + amount;
			int needed = Player.Value<int>("total_vip_xp_for_vip_level");
			while (needed > 0 && xp >= needed && _staticData.Row("vip_level", "level", level + 1) != null)
			{
				xp -= needed;
				level++;
			}

			Player["vip_xp_for_vip_level"] = xp;
			Player["vip_level"] = level;
			if (level != oldLevel)
			{
				flashInfo.VipLeveledUp(oldLevel, level);
			}
		}

		private void SetCap(Dictionary<string, object> levelRow, string column, string resource)
		{
			int cap = (int)StaticData.Number(levelRow, column);
			if (cap > 0)
			{
				Player[TotalField(resource)] = cap;
				Player[resource] = Math.Max(ResourceNow(resource), cap);
				Player[resource + "_last_updated"] = Now;
			}
		}
	}
}
