// Stand-in for the game's server: granting rewards named by static data rows (currency and resource
// reward lists, loot category groups) to the player, each recorded in the flash info. A piece of a
// kind the player owns is salvaged into the owned piece (see Salvage).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class Rewards
	{
		private static readonly string[] CurrencyByNumber = { "soft_currency", "hard_currency", "guild_currency", "guild_restock", "points_currency", "energy", "stamina", "xp", "dust", "stone" };
		private static readonly string[] ResourceByNumber = { "energy", "stamina", "spirit", "raid_boss_energy", "koh_energy", "gold" };

		/// <summary>
		/// A reward list column: JSON text of [{"type": ..., "amount": ...}] (or one such object).
		/// </summary>
		public static IEnumerable<JObject> List(object column)
		{
			if (!(column is string text) || text.Trim().Length == 0)
			{
				return Enumerable.Empty<JObject>();
			}

			JToken json = JToken.Parse(text);
			return json is JArray list ? list.OfType<JObject>() : new[] { (JObject)json };
		}

		/// <summary>
		/// A currency type (any spelling of the client's CurrencyType name, or its number) as the
		/// snake_case name the server uses.
		/// </summary>
		public static string CurrencyName(JToken type)
		{
			if (type.Type == JTokenType.Integer)
			{
				return CurrencyByNumber.ElementAtOrDefault(type.Value<int>());
			}

			switch (((string)type ?? string.Empty).Replace("_", string.Empty).ToLowerInvariant())
			{
				case "softcurrency":
				case "gold":
				case "coin":
				case "coins":
					return "soft_currency";
				case "hardcurrency":
				case "gem":
					return "hard_currency";
				case "guildcurrency":
					return "guild_currency";
				case "guildrestock":
					return "guild_restock";
				case "energy":
					return "energy";
				case "stamina":
					return "stamina";
				case "xp":
					return "xp";
				default:
					return (string)type;
			}
		}

		public static void Currency(PlayerState state, string currency, int amount, JObject source, FlashInfo flashInfo)
		{
			switch (currency)
			{
				case "soft_currency":
				case "hard_currency":
					state.AddCurrency(currency, amount);
					break;
				case "guild_currency":
					state.AddCurrency("personal_guild_currency", amount);
					break;
				case "energy":
				case "stamina":
					state.AddResource(currency, amount);
					break;
				case "xp":
					state.AddXp(amount, flashInfo);
					break;
				default:
					// Guild restock, points, dust and stone are not kept on the player.
					Console.Error.WriteLine("GameServer: currency reward {0} is not kept on the player", currency);
					return;
			}

			flashInfo.Currency(currency, amount, (JObject)source.DeepClone());
		}

		public static void Resource(PlayerState state, JToken type, int amount, JObject source, FlashInfo flashInfo)
		{
			string name = type.Type == JTokenType.Integer
				? ResourceByNumber.ElementAtOrDefault(type.Value<int>())
				: PlayerState.ResourceName((string)type) ?? (((string)type ?? string.Empty).ToLowerInvariant() == "gold" ? "gold" : null);
			if (name == null)
			{
				Console.Error.WriteLine("GameServer: unknown resource reward {0}", type);
				return;
			}

			if (name == "gold")
			{
				state.AddCurrency("soft_currency", amount);
			}
			else
			{
				state.AddResource(name, amount);
			}

			flashInfo.Resource(name, amount, (JObject)source.DeepClone());
		}

		/// <summary>
		/// Grants every loot of a loot category group (loot_category rows → loot rows): soft
		/// currency, a currency by its CurrencyType number (reward_id), items added to the
		/// player's stack, and new equipment with the next unique id (or, of a kind the player
		/// owns, salvaged into that piece). share: the part of each quantity granted (see Share).
		/// </summary>
		public static void LootGroup(PlayerState state, StaticData staticData, long groupId, JObject source, FlashInfo flashInfo, float share = 1f)
		{
			foreach (var category in staticData.Rows("loot_category", "group_id", groupId))
			{
				Loot(state, staticData, staticData.Row("loot", "id", StaticData.Number(category, "loot_id")), source, flashInfo, share);
			}
		}

		/// <summary>
		/// A share of an amount as the client's reward lists show it: the whole amount for a share
		/// of (nearly) 1, else the share of it rounded down.
		/// </summary>
		public static int Share(long amount, float share)
		{
			return Math.Abs(share - 1f) <= 1e-5f ? (int)amount : (int)(share * amount);
		}

		/// <summary>
		/// Grants one loot row (see LootGroup); nothing when the share leaves none of it.
		/// </summary>
		public static void Loot(PlayerState state, StaticData staticData, Dictionary<string, object> loot, JObject source, FlashInfo flashInfo, float share = 1f)
		{
			int rewardId = (int)StaticData.Number(loot, "reward_id");
			int quantity = Share(StaticData.Number(loot, "quantity"), share);
			if (quantity <= 0 && StaticData.Number(loot, "quantity") > 0)
			{
				return;
			}

			switch (((string)StaticData.Value(loot, "type") ?? string.Empty).ToLowerInvariant())
			{
				case "softcurrency":
					Currency(state, "soft_currency", quantity, source, flashInfo);
					break;
				case "currency":
					Currency(state, CurrencyByNumber.ElementAtOrDefault(rewardId), quantity, source, flashInfo);
					break;
				case "item":
					Item(state, rewardId, quantity);
					flashInfo.Item(rewardId, quantity, (JObject)source.DeepClone());
					break;
				case "equipment":
					for (int i = 0; i < Math.Max(1, quantity); i++)
					{
						JObject owned = state.List("player_equipment_list", "equipment").OfType<JObject>().FirstOrDefault(x => x.Value<int>("static_id") == rewardId);
						if (owned == null)
						{
							flashInfo.Equipment(Equipment(state, staticData, rewardId), rewardId, (JObject)source.DeepClone());
						}
						else
						{
							flashInfo.Equipment(owned.Value<int>("unique_id"), rewardId, (JObject)source.DeepClone(), Salvage(state, staticData, owned));
						}
					}

					break;
				default:
					Console.Error.WriteLine("GameServer: loot {0} of type {1} is not granted", StaticData.Number(loot, "id"), StaticData.Value(loot, "type"));
					break;
			}
		}

		public static void Item(PlayerState state, int staticItemId, int quantity)
		{
			JArray items = state.List("player_item_list", "items");
			JObject item = items.OfType<JObject>().FirstOrDefault(x => x.Value<int>("static_id") == staticItemId);
			if (item == null)
			{
				item = new JObject { ["static_id"] = staticItemId, ["quantity"] = 0, ["end_time"] = 0 };
				items.Add(item);
			}

			item["quantity"] = item.Value<int>("quantity") + quantity;
		}

		/// <summary>
		/// A granted piece of a kind the player owns: the owned piece's stat boost rises by the
		/// kind's salvage stat boost, up to its max stat boost, and the player gets the items its
		/// evolve requires. Returns those items, in order, as the flash info lists them.
		/// </summary>
		public static JArray Salvage(PlayerState state, StaticData staticData, JObject owned)
		{
			var row = staticData.Row("equipment", "id", owned.Value<int>("static_id"));
			double boost = owned.Value<double>("stat_boost") + Convert.ToDouble(StaticData.Value(row, "salvage_stat_boost") ?? 0.0);
			owned["stat_boost"] = Math.Min(boost, Convert.ToDouble(StaticData.Value(row, "max_stat_boost") ?? 0.0));
			var items = new JArray();
			foreach (JObject required in JArray.Parse((string)StaticData.Value(row, "evolve_required_items") ?? "[]").OfType<JObject>())
			{
				Item(state, required.Value<int>("item_id"), required.Value<int>("quantity"));
				items.Add(new JObject { ["static_item_id"] = required["item_id"], ["quantity"] = required["quantity"] });
			}

			return items;
		}

		/// <summary>
		/// Adds a new piece of equipment at level 1 and returns its unique id. It has an affix for
		/// each step of its evolve chain, the affix table's shown affixes in turn at their lowest
		/// level, the n-th unlocked by the n-th evolve.
		/// </summary>
		public static int Equipment(PlayerState state, StaticData staticData, int staticEquipmentId)
		{
			JArray equipment = state.List("player_equipment_list", "equipment");
			int uniqueId = equipment.OfType<JObject>().Select(x => x.Value<int>("unique_id")).DefaultIfEmpty(0).Max() + 1;
			var shown = staticData.Rows("affix", "hide_in_ui", 0).OrderBy(x => StaticData.Number(x, "id")).ToList();
			var affixes = new JArray();
			for (long next = StaticData.Number(staticData.Row("equipment", "id", staticEquipmentId), "evolve_equipment_id"); next != 0 && shown.Count > 0; next = StaticData.Number(staticData.Row("equipment", "id", next), "evolve_equipment_id"))
			{
				var affix = shown[affixes.Count % shown.Count];
				affixes.Add(new JObject { ["static_affix_id"] = StaticData.Number(affix, "id"), ["level"] = StaticData.Number(affix, "min_level"), ["num_affixes_unlocked_req"] = affixes.Count + 1 });
			}

			equipment.Add(new JObject
			{
				["unique_id"] = uniqueId,
				["static_id"] = staticEquipmentId,
				["xp"] = 0,
				["level"] = 1,
				["stat_boost"] = 0.0,
				["num_affixes_unlocked"] = 0,
				["affixes"] = affixes,
				["pvp_defence"] = false,
				["time_created"] = DateTime.UtcNow,
			});
			return uniqueId;
		}
	}
}
