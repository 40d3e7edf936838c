// Stand-in for the game's server: the "flash_info" result object, which tells the client what a
// request earned (currencies, resources, items, equipment, a level or VIP level gained) and where it came from, so
// it can show the reward and level-up popups.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public sealed class FlashInfo
	{
		private readonly JArray _currencyEarned = new JArray();
		private readonly JArray _resourcesEarned = new JArray();
		private readonly JArray _itemsEarned = new JArray();
		private readonly JArray _equipmentEarned = new JArray();
		private JObject _leveledUp;
		private JObject _vipLeveledUp;

		/// <summary>
		/// Where a reward came from; sourceType is the snake_case of the client's SourceType.
		/// </summary>
		public static JObject Source(string sourceType, int goalId = 0, int dungeonId = 0)
		{
			return new JObject
			{
				["source_type"] = sourceType,
				["auto_claimed"] = false,
				["goal_id"] = goalId,
				["crate_id"] = 0,
				["leaderboard_id"] = 0,
				["dungeon_id"] = dungeonId,
				["iap_product_id"] = null,
			};
		}

		public void Currency(string currencyType, long amount, JObject source)
		{
			_currencyEarned.Add(new JObject { ["currency_type"] = currencyType, ["amount"] = amount, ["source"] = source });
		}

		public void Resource(string resourceType, int amount, JObject source)
		{
			_resourcesEarned.Add(new JObject { ["resource_type"] = resourceType, ["amount"] = amount, ["source"] = source });
		}

		public void Item(int staticItemId, int quantity, JObject source)
		{
			_itemsEarned.Add(new JObject { ["static_item_id"] = staticItemId, ["quantity"] = quantity, ["source"] = source });
		}

		/// <summary>
		/// salvageItems: for a piece of a kind the player owned, the items its salvage granted
		/// (uniqueId is then the owned piece's); null for a new piece.
		/// </summary>
		public void Equipment(int uniqueId, int staticEquipmentId, JObject source, JArray salvageItems = null)
		{
			_equipmentEarned.Add(new JObject { ["equipment_unique_id"] = uniqueId, ["static_equipment_id"] = staticEquipmentId, ["source"] = source, ["salvage_items"] = salvageItems });
		}

		public void LeveledUp(int oldLevel, int newLevel)
		{
			_leveledUp = new JObject { ["old_value"] = oldLevel, ["new_value"] = newLevel };
		}

		public void VipLeveledUp(int oldLevel, int newLevel)
		{
			_vipLeveledUp = new JObject { ["old_value"] = oldLevel, ["new_value"] = newLevel };
		}

		public bool HasItems
		{
			get { return _itemsEarned.Count > 0 || _equipmentEarned.Any(x => x["salvage_items"].HasValues); }
		}

		public bool HasEquipment
		{
			get { return _equipmentEarned.Count > 0; }
		}

		public JObject ToModel()
		{
			return new JObject
			{
				["client_type"] = "flash_info",
				["currency_earned"] = _currencyEarned,
				["resources_earned"] = _resourcesEarned,
				["items_earned"] = _itemsEarned,
				["equipment_earned"] = _equipmentEarned,
				["earned_enhance_random_xp"] = 0,
				["leveled_up"] = _leveledUp,
				["vip_leveled_up"] = _vipLeveledUp,
			};
		}
	}
}
