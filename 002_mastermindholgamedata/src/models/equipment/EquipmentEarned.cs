using System.Collections.Generic;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.item;

namespace mastermind.hol.gamedata.models.equipment
{
	/// <summary>
	/// A piece of equipment granted by a server action, reported in FlashInfo.
	/// </summary>
	public class EquipmentEarned : IFlashInfoEarnedItem
	{
		public int EquipmentUniqueId { get; set; }

		public int StaticEquipmentId { get; set; }

		public Source Source { get; set; }

		/// <summary>
		/// Set only for a piece of a kind the player already owned: the items its salvage granted,
		/// in order (empty when it granted none). EquipmentUniqueId is then the owned piece's.
		/// </summary>
		public List<ItemEarned> SalvageItems { get; set; }
	}
}
