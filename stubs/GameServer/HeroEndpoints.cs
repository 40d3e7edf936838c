// Stand-in for the game's server: the heroes and equipment endpoints (hero/equip, equipment/salvage,
// equipment/enhance, equipment/evolve, item/sell). Equipping puts a piece in its slot on the hero of
// its class; enhancing adds the materials' enhance xp (capped at the max level's xp) for gold at
// enhanced_equipment_cost_scalar a point and levels the piece on its xp curve; evolving a max-level
// piece spends its evolve cost and required items and turns it into its evolve equipment; salvaging
// an unworn piece grants gold; selling a material grants gold. Upgrades count for EquipmentUpgrade
// goals.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class HeroEndpoints
	{
		// Gold a salvaged piece yields for each step of rarity, on top of the gold spent enhancing it.
		private const int SalvageGoldPerRarity = 50;

		public static void Register(GameServer server)
		{
			PlayerState state = server.State;
			StaticData staticData = server.StaticData;
			server.Route("hero/equip", request => Equip(state, staticData, request));
			server.Route("equipment/salvage", request => Salvage(state, staticData, request));
			server.Route("equipment/enhance", request => Enhance(state, staticData, request));
			server.Route("equipment/evolve", request => Evolve(state, staticData, request));
			server.Route("item/sell", request => Sell(state, staticData, request));
		}

		private static JObject Equipment(PlayerState state, int uniqueId)
		{
			return state.List("player_equipment_list", "equipment").OfType<JObject>().FirstOrDefault(x => x.Value<int>("unique_id") == uniqueId);
		}

		private static JObject Item(PlayerState state, int staticId)
		{
			return state.List("player_item_list", "items").OfType<JObject>().FirstOrDefault(x => x.Value<int>("static_id") == staticId);
		}

		private static JObject Wearer(PlayerState state, int equipmentUniqueId)
		{
			return state.List("player_hero_list", "heroes").OfType<JObject>()
				.FirstOrDefault(x => x["equipment_ids"].Values<int>().Contains(equipmentUniqueId));
		}

		/// <summary>
		/// Params: hero unique id, equipment unique id. The piece replaces what the hero wears in its
		/// slot; a piece of another hero class is refused.
		/// </summary>
		private static Reply Equip(PlayerState state, StaticData staticData, Request request)
		{
			JObject hero = state.List("player_hero_list", "heroes").OfType<JObject>().FirstOrDefault(x => x.Value<int>("unique_id") == request.IntParam(0));
			JObject equipment = Equipment(state, request.IntParam(1));
			var row = equipment == null ? null : staticData.Row("equipment", "id", equipment.Value<int>("static_id"));
			if (hero == null || row == null || StaticData.Number(row, "hero_class") != hero.Value<int>("static_id"))
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			long slot = StaticData.Number(row, "slot");
			var worn = hero["equipment_ids"].Values<int>()
				.Where(id => StaticData.Number(staticData.Row("equipment", "id", Equipment(state, id).Value<int>("static_id")), "slot") != slot);
			hero["equipment_ids"] = new JArray(worn.Append(equipment.Value<int>("unique_id")));
			return Reply.Results(state.Model("player_hero_list"));
		}

		/// <summary>
		/// Param: the equipment's static id (as the client sends it). An unworn piece of it goes;
		/// it yields gold by its rarity plus the gold its xp cost to enhance.
		/// </summary>
		private static Reply Salvage(PlayerState state, StaticData staticData, Request request)
		{
			var row = staticData.Row("equipment", "id", request.IntParam(0));
			JArray list = state.List("player_equipment_list", "equipment");
			JObject equipment = list.OfType<JObject>().FirstOrDefault(x => x.Value<int>("static_id") == request.IntParam(0) && Wearer(state, x.Value<int>("unique_id")) == null);
			if (row == null || equipment == null)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			list.Remove(equipment);
			long gold = SalvageGoldPerRarity * StaticData.Number(row, "rarity") + (long)(equipment.Value<int>("xp") * staticData.GamePropNumber("enhanced_equipment_cost_scalar"));
			state.AddCurrency("soft_currency", gold);
			return Reply.Results(state.Model("player"), state.Model("player_equipment_list"));
		}

		/// <summary>
		/// Params: equipment unique id, [{static_id, quantity}] of enhance materials. Refused at max
		/// level, for materials the player lacks or that give no enhance xp, and without the gold.
		/// </summary>
		private static Reply Enhance(PlayerState state, StaticData staticData, Request request)
		{
			JObject equipment = Equipment(state, request.IntParam(0));
			var row = equipment == null ? null : staticData.Row("equipment", "id", equipment.Value<int>("static_id"));
			if (row == null || !(request.Params[1] is JArray materials) || materials.Count == 0)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			long curve = StaticData.Number(row, "xp_curve");
			long maxLevel = StaticData.Number(row, "max_level");
			if (equipment.Value<int>("level") >= maxLevel)
			{
				return Reply.Failed("ENHANCE_AT_MAX_LEVEL");
			}

			int gained = 0;
			foreach (JObject material in materials.OfType<JObject>())
			{
				JObject owned = Item(state, material.Value<int>("static_id"));
				long xp = StaticData.Number(staticData.Row("item", "id", material.Value<int>("static_id")), "base_enhance_xp");
				if (owned == null || xp <= 0 || material.Value<int>("quantity") <= 0 || owned.Value<int>("quantity") < material.Value<int>("quantity"))
				{
					return Reply.Failed("ENHANCE_MATERIAL_STACK_DEPLETED");
				}

				gained += (int)xp * material.Value<int>("quantity");
			}

			var levels = staticData.Rows("equipment_level", "xp_curve", curve);
			long maxXp = levels.Where(x => StaticData.Number(x, "level") == maxLevel).Select(x => StaticData.Number(x, "xp")).FirstOrDefault();
			long newXp = Math.Min(equipment.Value<int>("xp") + gained, maxXp);
			long cost = (long)((newXp - equipment.Value<int>("xp")) * staticData.GamePropNumber("enhanced_equipment_cost_scalar"));
			if (state.Currency("soft_currency") < cost)
			{
				return Reply.Failed("NOT_ENOUGH_SOFT_CURRENCY");
			}

			foreach (JObject material in materials.OfType<JObject>())
			{
				Take(state, material.Value<int>("static_id"), material.Value<int>("quantity"));
			}

			state.AddCurrency("soft_currency", -cost);
			equipment["xp"] = newXp;
			equipment["level"] = levels.Where(x => StaticData.Number(x, "xp") <= newXp && StaticData.Number(x, "level") <= maxLevel).Max(x => StaticData.Number(x, "level"));
			CountUpgrade(state, staticData);
			return Reply.Results(state.Model("player"), state.Model("player_equipment_list"), state.Model("player_item_list"), state.Model("player_goal_list"));
		}

		/// <summary>
		/// Param: equipment unique id. A max-level piece with an evolve equipment becomes it (same
		/// unique id, xp and level, one more affix unlocked) for its evolve cost and required
		/// items; the flash info names it with the EquipmentExperience source.
		/// </summary>
		private static Reply Evolve(PlayerState state, StaticData staticData, Request request)
		{
			JObject equipment = Equipment(state, request.IntParam(0));
			var row = equipment == null ? null : staticData.Row("equipment", "id", equipment.Value<int>("static_id"));
			if (row == null || StaticData.Number(row, "evolve_equipment_id") == 0 || equipment.Value<int>("level") < StaticData.Number(row, "max_level"))
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			var required = JArray.Parse((string)StaticData.Value(row, "evolve_required_items") ?? "[]").OfType<JObject>().ToList();
			if (required.Any(x => (Item(state, x.Value<int>("item_id"))?.Value<int>("quantity") ?? 0) < x.Value<int>("quantity")))
			{
				return Reply.Failed("ENHANCE_MATERIAL_STACK_DEPLETED");
			}

			long cost = JObject.Parse((string)StaticData.Value(row, "cost") ?? "{}").Value<long?>("evolve") ?? 0;
			if (state.Currency("soft_currency") < cost)
			{
				return Reply.Failed("NOT_ENOUGH_SOFT_CURRENCY");
			}

			required.ForEach(x => Take(state, x.Value<int>("item_id"), x.Value<int>("quantity")));
			state.AddCurrency("soft_currency", -cost);
			equipment["static_id"] = StaticData.Number(row, "evolve_equipment_id");
			equipment["num_affixes_unlocked"] = equipment.Value<int>("num_affixes_unlocked") + 1;
			CountUpgrade(state, staticData);
			var flashInfo = new FlashInfo();
			flashInfo.Equipment(equipment.Value<int>("unique_id"), equipment.Value<int>("static_id"), FlashInfo.Source("equipment_experience"));
			return Reply.Results(state.Model("player"), state.Model("player_equipment_list"), state.Model("player_item_list"), state.Model("player_goal_list"), flashInfo.ToModel());
		}

		/// <summary>
		/// Params: item static id, quantity. Each unit sells for its enhance xp in gold.
		/// </summary>
		private static Reply Sell(PlayerState state, StaticData staticData, Request request)
		{
			JObject item = Item(state, request.IntParam(0));
			int quantity = request.IntParam(1);
			if (item == null || quantity <= 0 || item.Value<int>("quantity") < quantity)
			{
				return Reply.Failed("INVALID_REQUEST");
			}

			Take(state, request.IntParam(0), quantity);
			state.AddCurrency("soft_currency", quantity * StaticData.Number(staticData.Row("item", "id", request.IntParam(0)), "base_enhance_xp"));
			return Reply.Results(state.Model("player"), state.Model("player_item_list"));
		}

		/// <summary>
		/// Takes items from the player's stack; a stack used up goes from the list.
		/// </summary>
		private static void Take(PlayerState state, int staticId, int quantity)
		{
			JObject item = Item(state, staticId);
			item["quantity"] = item.Value<int>("quantity") - quantity;
			if (item.Value<int>("quantity") <= 0)
			{
				item.Remove();
			}
		}

		private static void CountUpgrade(PlayerState state, StaticData staticData)
		{
			foreach (JObject goal in state.List("player_goal_list", "goals").OfType<JObject>())
			{
				if ((string)StaticData.Value(staticData.Row("goal", "id", goal.Value<int>("static_goal_id")), "requirement_type") == "EquipmentUpgrade" && !goal.Value<bool>("reward_claimed"))
				{
					goal["target_quantity"] = goal.Value<int>("target_quantity") + 1;
				}
			}
		}
	}
}
