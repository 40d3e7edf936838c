// Stand-in for the game's server: the store's endpoints. Gem items (item/buy: items granted, or VIP
// time for an item with VIP hours), player purchase dungeons (dungeon/purchase), the guild store of
// the player's guild (guild/get-guild-store, guild/buy-guild-item, guild/upgrade-item-rank,
// guild/purchase-dungeon) and the validation of a Google Play purchase
// (player/validate-purchase-google: the iap's currencies and loot granted once per order). Prices
// come from the static item, upgrade rank and dungeon rows; the player's guild is the player's
// guild_id; each guild's store (restock currency, item ranks, bought dungeon) is seeded from
// stubs/GameServer/store.json and kept in the state's section "guild_stores".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class StoreEndpoints
	{
		private const int ItemTypeDungeon = 4;

		/// <summary>The key the billing stand-in (stubs/Prime31/GoogleIAB.cs) signs purchases with.</summary>
		private const string BillingSigningKey = "billing-stand-in";

		public static void Register(GameServer server)
		{
			PlayerState state = server.State;
			StaticData staticData = server.StaticData;
			JObject seed = GameServer.Seed("store.json");
			JObject guildStores = state.Section("guild_stores");
			guildStores.Merge(seed["guild_stores"]);
			var processedOrders = new JArray();

			server.Route("item/buy", request => BuyItem(state, staticData, request));
			server.Route("dungeon/purchase", request => PurchaseDungeon(state, staticData, request));
			server.Route("guild/get-guild-store", request => WithGuildStore(state, guildStores, store => Reply.Results(GuildStoreModel(store))));
			server.Route("guild/buy-guild-item", request => WithGuildStore(state, guildStores, store => BuyGuildItem(state, staticData, store, request)));
			server.Route("guild/upgrade-item-rank", request => WithGuildStore(state, guildStores, store => UpgradeItemRank(staticData, store, request)));
			server.Route("guild/purchase-dungeon", request => WithGuildStore(state, guildStores, store => PurchaseGuildDungeon(staticData, store, request)));
			server.Route("player/validate-purchase-google", request => ValidatePurchaseGoogle(state, staticData, processedOrders, request));
		}

		/// <summary>
		/// params: item id, quantity. The item's gem price times the quantity is taken.
		/// </summary>
		private static Reply BuyItem(PlayerState state, StaticData staticData, Request request)
		{
			var item = staticData.Row("item", "id", request.IntParam(0));
			int quantity = request.IntParam(1);
			long cost = Cost(StaticData.Value(item, "costs"), 1);
			if (item == null || StaticData.Number(item, "in_store") == 0 || StaticData.Number(item, "type") == ItemTypeDungeon || quantity < 1 || cost <= 0)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			if (state.Currency("hard_currency") < cost * quantity)
			{
				return Reply.Failed("NOT_ENOUGH_HARD_CURRENCY");
			}

			state.AddCurrency("hard_currency", -cost * quantity);
			double vipHours = Convert.ToDouble(StaticData.Value(item, "vip_mode_duration_hours") ?? 0.0);
			if (vipHours > 0)
			{
				long from = Math.Max((long)PlayerState.Now, state.Currency("vip_mode_end_time"));
				state.Player["vip_mode_end_time"] = from + (long)(vipHours * 3600 * quantity);
				return Reply.Results(state.Model("player"));
			}

			Rewards.Item(state, request.IntParam(0), quantity);
			return Reply.Results(state.Model("player"), state.Model("player_item_list"));
		}

		/// <summary>
		/// params: the dungeon item's id. Takes the dungeon's purchase price and opens its group for
		/// the item's duration.
		/// </summary>
		private static Reply PurchaseDungeon(PlayerState state, StaticData staticData, Request request)
		{
			var item = staticData.Row("item", "id", request.IntParam(0));
			var dungeon = staticData.Row("dungeon", "id", StaticData.Number(item, "dungeon_id"));
			JObject price = ParsePrice(dungeon);
			if (item == null || StaticData.Number(item, "type") != ItemTypeDungeon || price == null || Rewards.CurrencyName(price["type"]) == "guild_restock")
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			string currency = Rewards.CurrencyName(price["type"]);
			if (state.Currency(currency) < price.Value<long>("amount"))
			{
				return Reply.Failed(currency == "soft_currency" ? "NOT_ENOUGH_SOFT_CURRENCY" : "NOT_ENOUGH_HARD_CURRENCY");
			}

			state.AddCurrency(currency, -price.Value<long>("amount"));
			((JObject)state.List("player_dungeon_list", "dungeons").Parent.Parent)["purchase_dungeon_info"] = PurchaseInfo(item, dungeon);
			return Reply.Results(state.Model("player"), state.Model("player_dungeon_list"));
		}

		/// <summary>
		/// Runs a guild store request for the store of the player's guild; outside a guild it is
		/// refused.
		/// </summary>
		private static Reply WithGuildStore(PlayerState state, JObject guildStores, Func<JObject, Reply> action)
		{
			string guildId = (string)state.Player["guild_id"];
			if (string.IsNullOrEmpty(guildId))
			{
				return Reply.Failed("CANNOT_PERFORM_ACTION_OUTSIDE_OF_GUILD");
			}

			return action(GuildStore(guildStores, guildId));
		}

		/// <summary>
		/// A guild's store; a guild without one yet gets an empty one.
		/// </summary>
		private static JObject GuildStore(JObject guildStores, string guildId)
		{
			if (!(guildStores[guildId] is JObject store))
			{
				store = new JObject { ["guild_restock_currency"] = 0, ["item_ranks"] = new JArray(), ["purchase_dungeon_info"] = null };
				guildStores[guildId] = store;
			}

			return store;
		}

		/// <summary>
		/// The store of the player's guild as the client's model.
		/// </summary>
		internal static JObject GuildStoreModel(PlayerState state)
		{
			return GuildStoreModel(GuildStore(state.Section("guild_stores"), (string)state.Player["guild_id"]));
		}

		/// <summary>
		/// Whether a guild has bought a dungeon group and its time has not run out.
		/// </summary>
		internal static bool GuildBoughtDungeon(PlayerState state, string guildId, long groupId)
		{
			return state.Section("guild_stores")[guildId ?? string.Empty]?["purchase_dungeon_info"] is JObject info
				&& info.Value<long>("group_id") == groupId && info.Value<long>("end_time") > PlayerState.Now;
		}

		/// <summary>
		/// params: item id, amount. The guild point price is the guild's rank's (or the item's own)
		/// times the amount; a ranked item the guild has not unlocked is refused.
		/// </summary>
		private static Reply BuyGuildItem(PlayerState state, StaticData staticData, JObject store, Request request)
		{
			var item = staticData.Row("item", "id", request.IntParam(0));
			int amount = request.IntParam(1);
			var rank = CurrentRank(staticData, store, item);
			long cost = Cost(StaticData.Value(rank, "costs"), 2);
			cost = cost > 0 ? cost : Cost(StaticData.Value(item, "costs"), 2);
			if (item == null || StaticData.Number(item, "in_store") == 0 || amount < 1 || cost <= 0)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			if (StaticData.Number(item, "upgrade_rank_group_id") > 0 && StaticData.Number(rank, "rank") == 0)
			{
				return Reply.Failed("GUILD_ITEM_LOCKED");
			}

			if (state.Currency("personal_guild_currency") < cost * amount)
			{
				return Reply.Failed("NOT_ENOUGH_PERSONAL_GUILD_CURRENCY");
			}

			state.AddCurrency("personal_guild_currency", -cost * amount);
			Rewards.Item(state, request.IntParam(0), amount);
			return Reply.Results(state.Model("player"), state.Model("player_item_list"));
		}

		/// <summary>
		/// params: item id. Raises the guild's rank of the item by one, for the current rank's
		/// upgrade cost in guild restock currency.
		/// </summary>
		private static Reply UpgradeItemRank(StaticData staticData, JObject store, Request request)
		{
			var item = staticData.Row("item", "id", request.IntParam(0));
			var rank = CurrentRank(staticData, store, item);
			if (item == null || rank == null)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			long next = StaticData.Number(rank, "rank") + 1;
			JObject upgradeCost = StaticData.Value(rank, "upgrade_cost") is string text ? JObject.Parse(text) : null;
			if (upgradeCost == null || !staticData.Rows("item_upgrade_rank", "group_id", StaticData.Number(item, "upgrade_rank_group_id")).Any(x => StaticData.Number(x, "rank") == next))
			{
				return Reply.Failed("CANNOT_UPGRADE_RANK");
			}

			if (store.Value<long>("guild_restock_currency") < upgradeCost.Value<long>("amount"))
			{
				return Reply.Failed("NOT_ENOUGH_GUILD_RESTOCK_CURRENCY");
			}

			store["guild_restock_currency"] = store.Value<long>("guild_restock_currency") - upgradeCost.Value<long>("amount");
			var ranks = (JArray)store["item_ranks"];
			ranks.Where(x => x.Value<int>("static_item_id") == request.IntParam(0)).ToList().ForEach(x => x.Remove());
			ranks.Add(new JObject { ["static_item_id"] = request.IntParam(0), ["rank"] = next });
			return Reply.Results(GuildStoreModel(store));
		}

		/// <summary>
		/// params: the guild dungeon item's id. Takes its price from the guild's restock currency
		/// and opens the dungeon's group for the guild for the item's duration.
		/// </summary>
		private static Reply PurchaseGuildDungeon(StaticData staticData, JObject store, Request request)
		{
			var item = staticData.Row("item", "id", request.IntParam(0));
			var dungeon = staticData.Row("dungeon", "id", StaticData.Number(item, "dungeon_id"));
			JObject price = ParsePrice(dungeon);
			if (item == null || price == null || Rewards.CurrencyName(price["type"]) != "guild_restock")
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			if (store.Value<long>("guild_restock_currency") < price.Value<long>("amount"))
			{
				return Reply.Failed("NOT_ENOUGH_GUILD_RESTOCK_CURRENCY");
			}

			store["guild_restock_currency"] = store.Value<long>("guild_restock_currency") - price.Value<long>("amount");
			store["purchase_dungeon_info"] = PurchaseInfo(item, dungeon);
			return Reply.Results(GuildStoreModel(store));
		}

		/// <summary>
		/// params: iap static id, the purchase data (Base64 of its JSON), signature. The signature must
		/// be the billing's for the data, and the data must name the iap's product, a completed
		/// purchase and an order not validated before; then the iap's currencies and loot are granted.
		/// </summary>
		private static Reply ValidatePurchaseGoogle(PlayerState state, StaticData staticData, JArray processedOrders, Request request)
		{
			var iap = staticData.Row("iap", "id", request.IntParam(0));
			JObject receipt;
			try
			{
				receipt = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(request.StringParam(1) ?? string.Empty)));
			}
			catch (Exception e) when (e is FormatException || e is Newtonsoft.Json.JsonReaderException)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			if (request.StringParam(2) != Convert.ToBase64String(new HMACSHA256(Encoding.UTF8.GetBytes(BillingSigningKey)).ComputeHash(Convert.FromBase64String(request.StringParam(1)))))
			{
				return Reply.Failed("IAP_RECEIPT_VALUE_MISMATCH");
			}

			string orderId = (string)receipt["orderId"];
			if (iap == null || string.IsNullOrEmpty(orderId) || receipt.Value<int?>("purchaseState") != 0)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			if ((string)receipt["productId"] != (string)StaticData.Value(iap, "product_id"))
			{
				return Reply.Failed("IAP_RECEIPT_VALUE_MISMATCH");
			}

			if (processedOrders.Any(x => (string)x == orderId))
			{
				return Reply.Failed("IAP_TRANSACTION_ALREADY_PROCESSED");
			}

			processedOrders.Add(orderId);
			var flashInfo = new FlashInfo();
			JObject source = FlashInfo.Source("iap_purchase");
			source["iap_product_id"] = StaticData.Number(iap, "id");
			foreach (JObject reward in Rewards.List(StaticData.Value(iap, "currency_rewards")))
			{
				Rewards.Currency(state, Rewards.CurrencyName(reward["type"]), reward.Value<int>("amount"), source, flashInfo);
			}

			Rewards.LootGroup(state, staticData, StaticData.Number(iap, "loot_category_group_id"), source, flashInfo);
			return Reply.Results(state.Model("player"), state.Model("player_item_list"), state.Model("player_equipment_list"), flashInfo.ToModel());
		}

		/// <summary>
		/// The upgrade rank row the guild has reached for an item (its lowest when none), or null
		/// for an item without ranks.
		/// </summary>
		private static Dictionary<string, object> CurrentRank(StaticData staticData, JObject store, Dictionary<string, object> item)
		{
			JToken held = store["item_ranks"].FirstOrDefault(x => x.Value<long>("static_item_id") == StaticData.Number(item, "id"));
			int rank = held != null ? held.Value<int>("rank") : 0;
			var ranks = staticData.Rows("item_upgrade_rank", "group_id", StaticData.Number(item, "upgrade_rank_group_id")).OrderBy(x => StaticData.Number(x, "rank")).ToList();
			return item == null ? null : ranks.FirstOrDefault(x => StaticData.Number(x, "rank") == rank) ?? ranks.FirstOrDefault();
		}

		/// <summary>
		/// The amount of a currency (by its CurrencyType number) in a cost list column; 0 when none.
		/// </summary>
		private static long Cost(object column, int currency)
		{
			JObject cost = Rewards.List(column).FirstOrDefault(x => Rewards.CurrencyName(x["type"]) == Rewards.CurrencyName(currency));
			return cost != null ? cost.Value<long>("amount") : 0;
		}

		private static JObject ParsePrice(Dictionary<string, object> dungeon)
		{
			return StaticData.Value(dungeon, "purchase_cost") is string text && text.Trim().Length > 0 ? JObject.Parse(text) : null;
		}

		private static JObject PurchaseInfo(Dictionary<string, object> item, Dictionary<string, object> dungeon)
		{
			double hours = Convert.ToDouble(StaticData.Value(item, "duration_hours") ?? 0.0);
			return new JObject { ["group_id"] = StaticData.Number(dungeon, "group_id"), ["end_time"] = (long)PlayerState.Now + (long)(hours * 3600) };
		}

		private static JObject GuildStoreModel(JObject store)
		{
			var model = new JObject { ["client_type"] = "guild_store" };
			model.Merge(store.DeepClone());
			return model;
		}
	}
}
