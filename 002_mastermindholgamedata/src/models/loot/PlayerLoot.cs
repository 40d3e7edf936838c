using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.loot
{
	/// <summary>
	/// Loot a monster dropped in a dungeon battle: gold, a chest, or an item or equipment the
	/// static loot row names.
	/// </summary>
	public class PlayerLoot : RemoteModel
	{
		public int UniqueId { get; set; }

		public int StaticLootId { get; set; }

		public LootType LootType { get; set; }

		public int Quantity { get; set; }

		[JsonIgnore]
		public IStaticLoot StaticLoot
		{
			get { return StaticLootId > 0 ? StaticDataModel.Instance.Get<IStaticLoot>(StaticLootId) : null; }
		}

		/// <summary>
		/// The rarity of the static loot row behind the drop; Common when there is none.
		/// </summary>
		public static RarityType RarityForPlayerLoot(PlayerLoot loot)
		{
			var staticLoot = loot != null ? loot.StaticLoot : null;
			if (staticLoot == null || staticLoot.Rarity == null)
			{
				return RarityType.Common;
			}
			return (RarityType)staticLoot.Rarity.Id;
		}
	}
}
